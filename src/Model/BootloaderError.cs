/*
 * Maps numeric bootloader error codes to readable messages through one shared instance, built by
 * the static Instance initializer. The private constructor fills the dictionary, so every caller
 * reads the same table. Codes 1 to 14 cover file reading, HPC requests that got no response, and
 * invalid CRP or CRC results. Code 2457 stands for an unknown failure.
 */
using System.Collections.Generic;

namespace LANVETEC.Model
{
    /// <summary>
    /// Bootloader error code register
    /// </summary>
    internal class BootloaderError
    {
        /// <summary>
        /// error descriptions by error code
        /// </summary>
        public Dictionary<int, string> Errors = new Dictionary<int, string>();

        //--------------------------------------------------------------------
        // Construction and Destruction
        //--------------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the BootloaderError class.
        /// </summary>
        private BootloaderError()
        {
            // Instance is the only caller of this private constructor, so the table is filled
            // once.
            populateErrors();
        }

        //--------------------------------------------------------------------
        // Methods
        //--------------------------------------------------------------------

        /// <summary>
        /// Populate the register with the known error codes
        /// </summary>
        private void populateErrors()
        {
            // Dictionary.Add throws on a duplicate key, so adding a code twice would fail the type
            // initializer and leave Instance unusable.
            Errors.Add(1, "Failure in encoding standard or file retrieval");
            Errors.Add(2, "Unable to read the file");
            Errors.Add(3, "No data in the selected file");
            Errors.Add(4, "No response from\u00A0HPC\u00A0device for HPC reset request");
            Errors.Add(5, "No response from\u00A0HPC\u00A0device for HPC read version request");
            Errors.Add(6, "No response from\u00A0HPC\u00A0device for HPC erase flash request");
            Errors.Add(7, "No response from\u00A0HPC\u00A0device for HPC write signature request");
            Errors.Add(8, "No response from\u00A0HPC\u00A0device for HPC program flash request");
            Errors.Add(9, "No response from\u00A0HPC\u00A0device for HPC read CRC request");
            Errors.Add(10, "No response from\u00A0HPC\u00A0device for HPC CRP status request");
            Errors.Add(11, "No response from\u00A0HPC\u00A0device for HPC get CRP question request");
            Errors.Add(12, "No response from\u00A0HPC\u00A0device for HPC write CRP request");
            Errors.Add(13, "Invalid CRP status from HPC device");
            // Codes not listed here are not keys, so reading Errors by indexer with one of them
            // throws KeyNotFoundException.
            Errors.Add(14, "Invalid CRC for entire flash from HPC device");
            // Unknown failure
            Errors.Add(2457, "Unknown failure");
        }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static BootloaderError Instance = new BootloaderError();
    }
}
