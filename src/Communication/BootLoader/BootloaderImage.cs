using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LANVETEC.Communication.BootLoader
{
    /// <summary>
    /// A firmware image that FlashProgramm can send: a .hex file of Communication\BootLoader\Images
    /// under the working directory, named without its extension.
    /// </summary>
    public class BootloaderImage
    {
        public string Name { get; set; }

        public static IEnumerable<BootloaderImage> Images
        {
            get
            {
                string folder = Path.Combine(Directory.GetCurrentDirectory(), "Communication", "BootLoader", "Images");
                return Directory.GetFiles(folder, "*.hex").OrderBy(f => f)
                    .Select(f => new BootloaderImage { Name = Path.GetFileNameWithoutExtension(f) }).ToList();
            }
        }
    }
}
