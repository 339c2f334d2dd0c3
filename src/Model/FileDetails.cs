/*
 * Carries the result of a file save: a success flag plus the file name and folder name.
 */
using GalaSoft.MvvmLight.Command;

namespace LANVETEC.Model
{
    public class FileDetails
    {
        public bool FileSaveSuccess { get; set; }

        public string FileName { get; set; }
        public string FolderName { get; set; }


        public FileDetails()
        {
        }
    }
}
