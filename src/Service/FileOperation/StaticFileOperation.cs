namespace LANVETEC.Service.FileOperation
{
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using Model;

    /// <summary>
    /// Static Helper Class for FileOperationService.
    /// </summary>
    public static class StaticFileOperation
    {
        /// <summary>
        /// Asynchronous function for checking if path is a directory.
        /// </summary>
        /// <param name="file">File to be checked.</param>
        /// <returns>True if is a folder, false if is a file.</returns>
        public static async Task<bool> IsDirectory(BRIVONORFolder file)
        {
            // Each wrapper builds its own FileOperationService, so no state is kept between calls;
            // every member below follows this pattern.
            var directory = new FileOperationService();

            return await directory.IsDirectory(file);
        }

        /// <summary>
        /// Asynchronous function for checking if path is a directory.
        /// </summary>
        /// <param name="path">Path to be checked.</param>
        /// <returns>True if is a folder, false if is a file.</returns>
        public static async Task<bool> IsDirectory(string path)
        {
            var directory = new FileOperationService();

            return await directory.IsDirectory(path);
        }

        /// <summary>
        /// Writing XML data into the file.
        /// </summary>
        /// <param name="file">The path to the file.</param>
        /// <param name="xmlData">The XML data to write.</param>
        public static async Task<bool> WriteDataIntoFile(BRIVONORFile file, string xmlData)
        {
            var fileOperation = new FileOperationService();

            // write to file
            return await fileOperation.WriteDataIntoFile(file, xmlData);
        }

        /// <summary>
        /// Writing XML data into the file.
        /// </summary>
        /// <param name="file">The path to the file.</param>
        /// <param name="xmlData">The XML data to write.</param>
        public static async Task<bool> WriteDataIntoApplicationPropertyFile(BRIVONORFile file, string xmlData)
        {
            var fileOperation = new FileOperationService();

            // write to file
            return await fileOperation.WriteDataIntoApplicationPropertyFile(file, xmlData);
        }

        /// <summary>
        /// Appending XML data into the file.
        /// </summary>
        /// <param name="file">The path to the file.</param>
        /// <param name="xmlData">The XML data to write.</param>
        public static async Task<bool> AppendDataIntoFile(BRIVONORFile file, string xmlData)
        {
            var fileOperation = new FileOperationService();

            // write to file
            return await fileOperation.AppendDataIntoFile(file, xmlData);
        }

        /// <summary>
        /// Annex data into file as a line
        /// </summary>
        /// <param name="file">the file to annex</param>
        /// <param name="xmlData">Data to write</param>
        /// <returns>write successful</returns>
        public static async Task<bool> AppendLineIntoFile(BRIVONORFile file, string xmlData)
        {
            // This uses the service's line-based append, not the raw append used by
            // AppendDataIntoFile.
            var fileOperation = new FileOperationService();

            // write to file
            return await fileOperation.AppendLineIntoFile(file, xmlData);
        }

        /// <summary>
        /// Reading the contents of a file.
        /// </summary>
        /// <param name="file">The file to be read</param>
        /// <returns>The XML file contents.</returns>
        public static async Task<string> ReadDataFromFile(BRIVONORFile file)
        {
            var fileOperation = new FileOperationService();

            return await fileOperation.ReadDataFromFile(file);
        }

        /// <summary>
        /// Reading the contents of a file with lines as an array.
        /// </summary>
        /// <param name="file">The file to be read</param>
        /// <returns>The XML file contents.</returns>
        public static async Task<string[]> ReadLinesFromFile(BRIVONORFile file)
        {
            // Returns the contents split into lines; ReadDataFromFile returns the same contents as
            // one string.
            var fileOperation = new FileOperationService();

            return await fileOperation.ReadLinesFromFile(file);
        }

        /// <summary>
        /// Create folder if folder not exists
        /// </summary>
        /// <param name="folder">folder with name and path</param>
        /// <returns> Boolean if folder was created or not.</returns>
        public static async Task<bool> CreateDirectoryIfNotExists(BRIVONORFolder folder)
        {
            var fileOperation = new FileOperationService();

            return await fileOperation.CreateDirectoryIfNotExists(folder);
        }

        /// <summary>
        /// Create file if file not exists
        /// </summary>
        /// <param name="file">file with path and name</param>
        /// <returns>Boolean if file was created or not.</returns>
        public static async Task<bool> CreateFileIfNotExists(BRIVONORFile file)
        {
            var fileOperation = new FileOperationService();

            return await fileOperation.CreateFileIfNotExists(file);
        }

        /// <summary>
        /// Create directory if doesnt exist.
        /// </summary>
        /// <param name="path">The path string to be created</param>
        /// <returns>Bool returns if directory created or not</returns>
        public static bool CreateDirectoryIfNotExists(string path)
        {
            // This synchronous overload returns directly, for callers that cannot await.
            var fileOperation = new FileOperationService();

            return fileOperation.CreateDirectoryIfNotExists(path);
        }

        /// <summary>
        /// Asynchronous function for checking if file is available at given path.
        /// </summary>
        /// <param name="file">File Path.</param>
        /// <returns>True if file exists.</returns>
        public static async Task<bool> IsFileAvailable(BRIVONORFile file)
        {
            var fileOperation = new FileOperationService();
            return await fileOperation.IsFileAvailable(file);
        }

        /// <summary>
        /// list all folders in folder
        /// </summary>
        /// <param name="folder">folder object with name and path</param>
        /// <returns>list of folder objects</returns>
        public static async Task<List<BRIVONORFolder>> DirectoryList(BRIVONORFolder folder)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            // A null folder means the application root, the relative path BRIVONOR_APP/BRIVONOR.
            // FileList, CascadedFileList and DeleteAll build the same root, so change them
            // together.
            string Path;

            if (folder == null)
            {
                Path = System.IO.Path.Combine("BRIVONOR_APP", "BRIVONOR");
            }
            else
            {
                // The listed directory is the folder itself: its parent Path joined with its
                // FolderName.
                Path = System.IO.Path.Combine(folder.Path, folder.FolderName);
            }

            return await fileOperation.DirectoryList(Path);
        }

        /// <summary>
        /// list all files in given folder
        /// </summary>
        /// <param name="folder">folder with name and path</param>
        /// <returns>list of files</returns>
        public static async Task<List<BRIVONORFile>> FileList(BRIVONORFolder folder)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            string Path;

            if (folder == null)
            {
                Path = System.IO.Path.Combine("BRIVONOR_APP", "BRIVONOR");
            }
            else
            {
                Path = System.IO.Path.Combine(folder.Path, folder.FolderName);
            }

            return await fileOperation.FileList(Path);
        }

        /// <summary>
        /// list all files in given folder and subfolder
        /// </summary>
        /// <param name="folder">Folder with name and path</param>
        /// <returns>List of files</returns>
        public static async Task<List<BRIVONORFile>> CascadedFileList(BRIVONORFolder folder)
        {
            var fileService = new FileOperationService();

            // Starting empty means a null folder, or a folder without a FAULT subfolder, still
            // yields a usable list.
            var fileList = new List<BRIVONORFile>();

            string path;

            // For the root, no FAULT subfolder is checked; only files directly in the root are
            // returned.
            if (folder == null)
            {
                path = System.IO.Path.Combine("BRIVONOR_APP", "BRIVONOR");
            }
            else
            {
                path = System.IO.Path.Combine(folder.Path, folder.FolderName);
                // Only the subfolder named FAULT is searched; other subfolders are not included.
                var faultSnapshotPath = System.IO.Path.Combine(path, "FAULT");

                if (await fileService.IsDirectory(faultSnapshotPath))
                {
                    // This replaces the empty list, so FAULT files always come first in the
                    // result.
                    fileList = await fileService.FileList(faultSnapshotPath);
                }
            }

            // Files of the folder itself are appended after any FAULT files. Files with the same
            // name in both folders both remain, since their paths differ.
            foreach (var file in await fileService.FileList(path))
            {
                fileList.Add(file);
            }
            
            return fileList;
        }

        /// <summary>
        /// change name of folder
        /// </summary>
        /// <param name="folder">the folder with path and name</param>
        /// <param name="newName">new name of the folder</param>
        /// <returns>change successful</returns>
        public static async Task<bool> RenameFolder(BRIVONORFolder folder, string newName)
        {
            // create the file operation
            var fileService = new FileOperationService();

            // The new name is looked up in the same parent Path. If a folder of that name already
            // exists, the method returns false and neither folder is touched. A null folder throws
            // NullReferenceException here.
            if (!await IsDirectory(new BRIVONORFolder() { FolderName = newName, Path = folder.Path }))
            {
                return await fileService.RenameFolder(folder, newName);
            }

            return false;
        }

        /// <summary>
        /// change file name 
        /// </summary>
        /// <param name="file">the file with path and name</param>
        /// <param name="newName">name to change</param>
        /// <returns>rename successful</returns>
        public static async Task<bool> RenameFile(BRIVONORFile file, string newName)
        {
            // create the file operation
            var fileService = new FileOperationService();

            // This refuses to overwrite. If a file named newName already exists in the same Path,
            // the rename is skipped and false is returned. A null file throws
            // NullReferenceException here.
            if (!await IsFileAvailable(new BRIVONORFile() { FileName = newName, Path = file.Path}))
            {
                return await fileService.RenameFile(file, newName);
            }

            return false;
        }

        /// <summary>
        /// delete all files and folder in the application folder
        /// </summary>
        /// <returns>if delete successful</returns>
        public static async Task<bool> DeleteAll()
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            // The whole application root is removed, including every folder and file below it,
            // with no confirmation at this level.
            string Path = System.IO.Path.Combine("BRIVONOR_APP", "BRIVONOR");

            return await fileOperation.DeleteDirectory(Path);
        }

        /// <summary>
        /// delete all folder in list
        /// </summary>
        /// <param name="folderlist">folder list to delete</param>
        /// <returns>if delete successful</returns>
        public static async Task<bool> DeleteListofFolders(List<BRIVONORFolder> folderlist)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            // Whether a partial failure counts as success is decided by the service.
            return await fileOperation.DeleteListofFolders(folderlist);
        }

        /// <summary>
        /// delete all files in list
        /// </summary>
        /// <param name="filelist">file list to delete</param>
        /// <returns>if delete successful</returns>
        public static async Task<bool> DeleteListofFiles(List<BRIVONORFile> filelist)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            return await fileOperation.DeleteListofFiles(filelist);
        }

        /// <summary>
        /// delete all files and folder in folder
        /// </summary>
        /// <param name="folder">folder to delete</param>
        /// <returns>if delete successful</returns>
        public static async Task<bool> DeleteDirectory(BRIVONORFolder folder)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            return await fileOperation.DeleteDirectory(folder);
        }

        /// <summary>
        /// delete a file
        /// </summary>
        /// <param name="file">file with name and path</param>
        /// <returns>file deleted successful</returns>
        public static async Task<bool> DeleteFile(BRIVONORFile file)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            return await fileOperation.DeleteFile(file);
        }

        /// <summary>
        /// create a unique default folder name
        /// </summary>
        /// <param name="folderPath">path to the file for naming</param>
        /// <returns>default folder name</returns>
        public static async Task<string> GetFolderName(string folderPath)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            // Uniqueness of the name is checked by the service against the contents of folderPath.
            return await fileOperation.FolderNaming(folderPath);
        }

        /// <summary>
        /// create a unique default file name
        /// </summary>
        /// <param name="filePath">the path ot the file</param>
        /// <param name="fileType">file type .xml</param>
        /// <returns>default file name</returns>
        public static async Task<string> GetFileName(string filePath, string fileType)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            // fileType is passed to the service unchanged.
            return await fileOperation.FileNaming(filePath, fileType);
        }

        /// <summary>
        /// create a unique dmo file name
        /// </summary>
        /// <param name="filePath">the path ot the file</param>
        /// <param name="fileType">file type .xml</param>
        /// <returns>demo file name</returns>
        public static async Task<string> GetDemoFileName(string filePath, string fileType)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            // The demo name comes from a separate service method from GetFileName, so the two
            // naming schemes stay independent.
            return await fileOperation.DemoFileNaming(filePath, fileType);
        }

        /// <summary>
        /// Combined the file path string with the file and name and type
        /// </summary>
        /// <param name="file">the file needed for the path string</param>
        /// <returns>complete file path string</returns>
        public static string GetFilePath(BRIVONORFile file)
        {
            // create the file operation
            var fileOperation = new FileOperationService();

            // This is synchronous, unlike most members of this class.
            return fileOperation.GetFilePath(file);
        }
    }
}
