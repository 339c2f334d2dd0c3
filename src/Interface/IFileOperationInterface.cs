using LANVETEC.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LANVETEC.Interface
{
    /// <summary>
    /// File and folder operations on BRIVONORFile and BRIVONORFolder. Every member except GetFilePath and the
    /// string overload of CreateDirectoryIfNotExists returns a task, so callers must await the
    /// results.
    /// </summary>
    public interface IFileOperationInterface
    {
        Task<bool> WriteDataIntoFile(BRIVONORFile file, string xmlData);
        Task<bool> AppendDataIntoFile(BRIVONORFile file, string xmlData);
        Task<bool> AppendLineIntoFile(BRIVONORFile file, string xmlData);
        Task<string> ReadDataFromFile(BRIVONORFile file);
        Task<string[]> ReadLinesFromFile(BRIVONORFile file);
        Task<bool> IsFileAvailable(BRIVONORFile file);
        Task<List<BRIVONORFolder>> DirectoryList(string path);
        Task<List<BRIVONORFile>> FileList(string path);
        Task<bool> DeleteDirectory(string path);
        Task<bool> DeleteDirectory(BRIVONORFolder file);
        Task<bool> DeleteFile(BRIVONORFile file);
        Task<bool> DeleteListofFolders(List<BRIVONORFolder> folderlist);
        Task<bool> DeleteListofFiles(List<BRIVONORFile> filelist);
        Task<bool> RenameFolder(BRIVONORFolder folder, string name);
        Task<bool> RenameFile(BRIVONORFile file, string name);
        Task<bool> CreateDirectoryIfNotExists(BRIVONORFolder fileName);
        Task<bool> CreateFileIfNotExists(BRIVONORFile fileName);
        /// <summary>
        /// Unlike the BRIVONORFolder overload, this returns bool directly rather than a task.
        /// </summary>
        bool CreateDirectoryIfNotExists(string path);
        Task<bool> IsDirectory(BRIVONORFolder file);
        Task<bool> IsDirectory(string path);
        Task<string> FolderNaming(string folderPath);
        Task<string> FileNaming(string filePath, string fileType);
        string GetFilePath(BRIVONORFile file);
    }
}
