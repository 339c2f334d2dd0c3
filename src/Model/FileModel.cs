/*
 * Pairs a file name with a checked flag.
 */
namespace LANVETEC.Model
{
    public class FileModel
    {
        public string FileName { get; set; }
        public bool IsChecked { get; set; }
    }
}
