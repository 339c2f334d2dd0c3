/*
 * Maps file and folder actions onto the Windows file system, with every path taken relative to the
 * user's LocalApplicationData folder. Callers pass BRIVONORFile and BRIVONORFolder items whose
 * Path field is a relative directory and whose FileName or FolderName is the leaf name. Each
 * method rebuilds the full path with Path.Combine on every call, so no state is held between
 * calls. DirectoryList and FileList return items that carry the relative path they were given, so
 * those items can go straight back into the read, rename and delete methods. Most methods catch
 * every exception and return false or null instead of throwing, and FolderNaming, FileNaming and
 * DemoFileNaming scan a folder to pick the next free numbered name.
 */
using LANVETEC.Interface;
using LANVETEC.Model;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LANVETEC.Service
{
    /// <summary>
    /// This service class contains all the logic creates, delete and update the file system at windows
    /// </summary>
    class FileOperationService : IFileOperationInterface

    {
        //Create a directory or nested directory if it is not exists
        public bool CreateDirectoryIfNotExists(string path)
        {
            // Builds the path one segment at a time under LocalApplicationData, splitting on both
            // backslash and forward slash, so "A/B\C" creates A, then A\B, then A\B\C. A doubled
            // or trailing separator yields an empty segment, for which Path.Combine returns the
            // path unchanged, so no extra level is added. A null path throws on Split and gives
            // false, as does any IO or permission failure.
            try
            {
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                var dirChars = new[] { '\\', '/' };
                foreach (var nestedPath in path.Split(dirChars))
                {
                    osDirectory = Path.Combine(osDirectory, nestedPath);
                    if (!Directory.Exists(osDirectory))
                    {
                        Directory.CreateDirectory(osDirectory);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the entire file and returns the text
        /// </summary>
        /// <param name="BRIVONORFile"></param>
        /// <returns>Returns text</returns>
        public async Task<string> ReadDataFromFile(BRIVONORFile BRIVONORFile)
        {
            try
            {
                // Task.Delay(0) completes at once, so everything after it runs synchronously on
                // the calling thread; the same line opens most async methods in this class.
                await Task.Delay(0);
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                // BRIVONORFile.Path must be relative. A rooted Path makes Path.Combine drop the
                // LocalApplicationData prefix.
                return File.ReadAllText(Path.Combine(osDirectory, BRIVONORFile.Path, BRIVONORFile.FileName));
            }
            catch (Exception)
            {
                // A missing file, a missing directory, or a null Path or FileName ends here, so
                // callers get null rather than an empty string and must check for it.
                return null;
            }
        }

        /// <summary>
        /// Read a file and return each lines as string array
        /// </summary>
        /// <param name="BRIVONORFile"></param>
        /// <returns>Returns String array of the file</returns>
        public async Task<string[]> ReadLinesFromFile(BRIVONORFile BRIVONORFile)
        {
            try
            {
                await Task.Delay(0);
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                // Each element has its line ending removed, and an empty file gives an empty
                // array, which callers can tell apart from the null returned on failure.
                return File.ReadAllLines(Path.Combine(osDirectory, BRIVONORFile.Path, BRIVONORFile.FileName));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the specified string to a file.
        /// </summary>
        /// <param name="BRIVONORFile"></param>
        /// <param name="xmlData"></param>
        /// <returns>Returns true/false</returns>
        public async Task<bool> WriteDataIntoFile(BRIVONORFile BRIVONORFile, string xmlData)
        {
            // Both variables live outside the try so the finally block can see whether the write
            // succeeded and which full path was written.
            var isFileSaveSuccess = false;
            string filePath = null;
            try
            {
                await Task.Delay(0);
                // Makes sure every directory level of Path exists first; File.WriteAllText does
                // not create directories and would throw without this step.
                CreateDirectoryIfNotExists(BRIVONORFile.Path);

                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);
                filePath = Path.Combine(osDirectory, BRIVONORFile.Path, BRIVONORFile.FileName);
                // Creates the file if absent and replaces all existing content otherwise.
                File.WriteAllText(filePath, xmlData);
                isFileSaveSuccess = true;
            }
            catch (Exception)
            {
                isFileSaveSuccess = false;
            }
            finally
            {
                if (isFileSaveSuccess)
                {
                    // Walks back from the written file to the folder one level below the BRIVONOR
                    // segment (see GetMainDirectoryPath), so that folder's last write time moves
                    // to now whenever any file under it is saved. DirectoryList reports this time
                    // as DateModified for that folder.
                    string mainDirectoryPath = GetMainDirectoryPath(filePath);
                    try
                    {
                        // Rebuilding the DateTime from its parts drops the milliseconds, so the
                        // stored time is in whole seconds. Any failure here is swallowed and
                        // leaves the returned result true.
                        Directory.SetLastWriteTime(mainDirectoryPath, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return isFileSaveSuccess;
        }

        /// <summary>
        /// Checks if the file or directory is available
        /// </summary>
        /// <param name="BRIVONORFile"></param>
        /// <returns>Returns true if exists and false if no files or directory is not existing</returns>
        public async Task<bool> IsFileAvailable(BRIVONORFile BRIVONORFile)
        {
            await Task.Delay(0);
            try
            {
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);
                // A null Path or FileName makes Path.Combine throw, which the catch turns into
                // false.
                var direcFile = Path.Combine(osDirectory, BRIVONORFile.Path, BRIVONORFile.FileName);

                // True when the combined path names either a file or a directory, so a directory
                // with that name also counts as available.
                return File.Exists(direcFile) || Directory.Exists(direcFile);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Gets the list of subdirectory of the root directory
        /// </summary>
        /// <param name="directorypath"></param>
        /// <returns>Return list of files</returns>
        public async Task<List<BRIVONORFolder>> DirectoryList(string directorypath)
        {
            try
            {
                await Task.Delay(0);
                var BRIVONORFolders = new List<BRIVONORFolder>();

                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                // A null or empty directorypath lists the LocalApplicationData root itself.
                if (!string.IsNullOrEmpty(directorypath))
                {
                    osDirectory = Path.Combine(osDirectory, directorypath);
                }
                // A missing directory gives an empty list, while an exception gives null, so
                // callers can tell the two cases apart.
                if (Directory.Exists(osDirectory))
                {
                    var folders = Directory.EnumerateDirectories(osDirectory);
                    foreach (var item in folders)
                    {
                        // EnumerateDirectories returns full paths, so the last backslash-separated
                        // segment is the folder's own name. Because item is rooted,
                        // Path.Combine(osDirectory, item) below evaluates to item itself.
                        var oItem = item.Split('\\');
                        // Path holds the caller's relative directorypath, not the full path, so
                        // the item works with the methods that prefix LocalApplicationData.
                        // DateModified is the last write time as a US-style 12-hour string with
                        // AM/PM and no seconds, while DateModifiedWithSeconds keeps the full
                        // DateTime value.
                        var directory = new BRIVONORFolder()
                        {
                            FolderName = oItem[oItem.Length - 1],
                            Path = directorypath,
                            Timestamp = Directory.GetCreationTime(Path.Combine(osDirectory,item)),
                            DateModified = Directory.GetLastWriteTime(Path.Combine(osDirectory, item)).ToString("MM/dd/yyyy hh:mm tt", new CultureInfo("en-US"))
                            , DateModifiedWithSeconds = Directory.GetLastWriteTime(Path.Combine(osDirectory, item))
                        };
                        BRIVONORFolders.Add(directory);
                    }
                }
                return BRIVONORFolders;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the files in the particular directory
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>Return list of files</returns>
        public async Task<List<BRIVONORFile>> FileList(string filePath)
        {
            try
            {
                await Task.Delay(0);
                var BRIVONORFileList = new List<BRIVONORFile>();

                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                if (!string.IsNullOrEmpty(filePath))
                {
                    osDirectory = Path.Combine(osDirectory, filePath);
                }
                // Same shape as DirectoryList: a null or empty filePath lists the root, a missing
                // folder gives an empty list and an exception gives null.
                if (Directory.Exists(osDirectory))
                {
                    var files = Directory.EnumerateFiles(osDirectory);
                    foreach (var item in files)
                    {
                        // Only the file name is kept and Path stays the relative filePath, so each
                        // result can be passed straight to ReadDataFromFile, DeleteFile or
                        // RenameFile.
                        var oItem = item.Split('\\');
                        // Timestamp comes from the file's creation time, DateModified and
                        // DateModifiedWithSeconds from its last write.
                        var file = new BRIVONORFile()
                        {
                            FileName = oItem[oItem.Length - 1],
                            Path = filePath,
                            Timestamp = File.GetCreationTime(Path.Combine(osDirectory, item)),
                            DateModified = File.GetLastWriteTime(Path.Combine(osDirectory, item)).ToString("MM/dd/yyyy hh:mm tt", new CultureInfo("en-US"))
                            , DateModifiedWithSeconds = File.GetLastWriteTime(Path.Combine(osDirectory, item))
                        };
                        BRIVONORFileList.Add(file);
                    }
                }
                return BRIVONORFileList;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Delete a directory from the root directory
        /// </summary>
        /// <param name="path"></param>
        /// <returns>Returns true or false</returns>
        public async Task<bool> DeleteDirectory(string path)
        {
            // Deletes bottom-up, because Directory.Delete without its recursive flag throws on a
            // non-empty directory: first the files, then each subdirectory through the
            // BRIVONORFolder overload, then the now-empty directory. A path that does not exist
            // counts as success and returns true.
            try
            {
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                if (Directory.Exists(Path.Combine(osDirectory, path)))
                {
                    var files = Directory.EnumerateFiles(Path.Combine(osDirectory, path));

                    foreach (var file in files)
                    {
                        // file is already a full path from EnumerateFiles, and Path.Combine
                        // returns its last rooted argument, so this deletes file itself.
                        File.Delete(Path.Combine(osDirectory, path, file));
                    }

                    var directories = Directory.EnumerateDirectories(Path.Combine(osDirectory, path));

                    foreach (var directory in directories)
                    {
                        // FolderName receives the full subdirectory path; since it is rooted, the
                        // overload's Path.Combine resolves to that path and ignores both Path and
                        // osDirectory.
                        var dir = new BRIVONORFolder() { FolderName = directory, Path = Path.Combine(osDirectory, path) };
                        // If a nested delete leaves anything behind, the Directory.Delete below
                        // throws on the non-empty directory, and this call returns false.
                        await DeleteDirectory(dir);
                    }

                    Directory.Delete(Path.Combine(osDirectory, path));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes a directory
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public async Task<bool> DeleteDirectory(BRIVONORFolder directory)
        {
            // Same bottom-up deletion as the string overload, aimed at Path\FolderName under
            // LocalApplicationData. When it is reached through the recursion, FolderName is a
            // rooted path and the combined path collapses to it.
            try
            {
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                if (Directory.Exists(Path.Combine(osDirectory, directory.Path, directory.FolderName)))
                {
                    var files = Directory.EnumerateFiles(Path.Combine(osDirectory, directory.Path, directory.FolderName));

                    foreach (var file in files)
                    {
                        File.Delete(Path.Combine(osDirectory, directory.Path, directory.FolderName, file));
                    }

                    var directories = Directory.EnumerateDirectories(Path.Combine(osDirectory, directory.Path, directory.FolderName));

                    foreach (var dir in directories)
                    {
                        var item = new BRIVONORFolder() { FolderName = dir, Path = Path.Combine(osDirectory, directory.Path, directory.FolderName) };
                        await DeleteDirectory(item);
                    }

                    // Runs only after every file and subfolder has been removed, because without
                    // the recursive flag Directory.Delete throws on a directory that still has
                    // entries.
                    Directory.Delete(Path.Combine(osDirectory, directory.Path, directory.FolderName));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes a file.
        /// </summary>
        /// <param name="file"></param>
        public async Task<bool> DeleteFile(BRIVONORFile file)
        {
            try
            {
                await Task.Delay(0);
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);


                // A file that is already gone still returns true; only an IO or permission error,
                // or a null field, returns false.
                if (File.Exists(Path.Combine(osDirectory, file.Path, file.FileName)))
                {
                    File.Delete(Path.Combine(osDirectory, file.Path, file.FileName));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes multiple folders
        /// </summary>
        /// <param name="folderlist"></param>
        /// <returns></returns>
        public async Task<bool> DeleteListofFolders(List<BRIVONORFolder> folderlist)
        {
            // Each DeleteDirectory catches its own errors, so one failing folder does not stop the
            // rest, and the result is false if any failed.
            bool status = true;
            // This method has no catch, so a null list throws to the caller instead of returning
            // false.
            foreach (var item in folderlist)
            {
                status &= await DeleteDirectory(item);
            }
            return status;
        }

        /// <summary>
        /// Deletes multiple files
        /// </summary>
        /// <param name="filelist"></param>
        /// <returns></returns>
        public async Task<bool> DeleteListofFiles(List<BRIVONORFile> filelist)
        {
            // Each DeleteFile likewise catches its own errors, so the result is false if any failed.
            bool status = true;
            // As with folders, a null list throws here rather than giving false.
            foreach (var item in filelist)
            {
                status &= await DeleteFile(item);
            }
            return status;
        }

        /// <summary>
        /// Creates a directory if not exists
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public async Task<bool> CreateDirectoryIfNotExists(BRIVONORFolder folder)
        {
            try
            {
                // Exits early when Path\FolderName already exists; otherwise the combined relative
                // path goes to the string overload, which builds each missing level.
                if (await IsDirectory(folder))
                {
                    return true;
                }
                CreateDirectoryIfNotExists(Path.Combine(folder.Path, folder.FolderName));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a file if not exists
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public async Task<bool> CreateFileIfNotExists(BRIVONORFile file)
        {
            try
            {
                // When nothing exists at Path\FileName, only the directory in file.Path is created
                // and no file is written, so the file is still absent afterwards.
                if (await IsFileAvailable(file))
                {
                    return true;
                }
                CreateDirectoryIfNotExists(file.Path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Renames a folder
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public async Task<bool> RenameFolder(BRIVONORFolder folder, string name)
        {
            try
            {
                await Task.Delay(0);
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                // name is the new leaf only, so the folder stays under the same parent Path. A
                // missing source moves nothing and still returns true, while an existing
                // destination makes Directory.Move throw, which gives false.
                if (Directory.Exists(Path.Combine(osDirectory, folder.Path, folder.FolderName)))
                {
                    Directory.Move(Path.Combine(osDirectory, folder.Path, folder.FolderName),
                        Path.Combine(osDirectory, folder.Path, name));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Renames a file
        /// </summary>
        /// <param name="file"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public async Task<bool> RenameFile(BRIVONORFile file, string name)
        {
            try
            {
                await Task.Delay(0);

                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                // Same rules as RenameFolder: the file keeps its parent directory, a missing
                // source returns true, and an existing destination makes File.Move throw and the
                // method return false.
                if (File.Exists(Path.Combine(osDirectory, file.Path, file.FileName)))
                {
                    File.Move(Path.Combine(osDirectory, file.Path, file.FileName),
                        Path.Combine(osDirectory, file.Path, name));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Confirms whether or not the folder is exists
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public async Task<bool> IsDirectory(BRIVONORFolder folder)
        {
            try
            {
                await Task.Delay(0);
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                // Looks only for a directory, so a file with the same name gives false.
                var fullPath = Path.Combine(osDirectory, folder.Path, folder.FolderName);
                return Directory.Exists(fullPath);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> IsDirectory(string path)
        {
            try
            {
                await Task.Delay(0);
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);
                
                // path is relative to LocalApplicationData; a null path throws inside Path.Combine
                // and gives false.
                var fullPath = Path.Combine(osDirectory, path);

                return Directory.Exists(fullPath);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Get the folder name with appended number 
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns>returns name for folder</returns>
        public async Task<string> FolderNaming(string folderPath)
        {
            try
            {
                string osDirectory = Environment.GetFolderPath(
                   Environment.SpecialFolder.LocalApplicationData);
                string folderRootPath = Path.Combine(osDirectory, folderPath);
                // GetDirectories returns full paths, so the matches below compare against prefixes
                // built from folderRootPath rather than bare names. A missing folderRootPath
                // throws here, and the method returns null.
                string[] allFolders = Directory.GetDirectories(folderRootPath);
                int Num = 0;
                int maxValue = 0;
                await Task.Delay(0);
                // An empty folder means the base name is free.
                if (allFolders.Length == 0)
                {
                    return "Heat Pump Controller";
                }
                foreach (var foldername in allFolders)
                {
                    if (foldername.StartsWith(Path.Combine(folderRootPath, "Heat Pump Controller(")))
                    {
                        if (foldername.Length > Path.Combine(folderRootPath, "Heat Pump Controller(").Length)
                        {
                            // Takes the text between the prefix and the final character, normally
                            // the closing bracket, so "...Controller(5)" gives "5".
                            string bracketText = foldername.Substring(Path.Combine(folderRootPath, "Heat Pump Controller(").Length, foldername.Length - Path.Combine(folderRootPath, "Heat Pump Controller(").Length - 1);
                            // Num is shared across iterations, and TryParse sets it to 0 when
                            // parsing fails. A number at or above maxValue raises maxValue to one
                            // past it and a smaller number is skipped, so maxValue ends one above
                            // the largest number parsed. For example, "(4)" alone gives "(5)".
                            if (int.TryParse(bracketText, out Num))
                            {
                                if (Num < maxValue)
                                {
                                    continue;
                                }
                                else
                                {
                                    maxValue = Num + 1;
                                }
                            }
                        }
                    }
                    else if (foldername == Path.Combine(folderRootPath, "Heat Pump Controller") && Num == 0)
                    {
                        maxValue = Num + 2;
                    }
                }
                
                // maxValue stays 0 when no folder matched the base name or a numbered form, so the
                // base name is free.
                if (maxValue == 0)
                {
                    return "Heat Pump Controller";
                }
                else
                {
                    return "Heat Pump Controller(" + maxValue + ")";
                }
            }
            catch (Exception)
            {
                // Any exception, such as a missing folder or a null folderPath, yields null
                // instead of a name.
                return null;
            }
        }

        /// <summary>
        /// Gets the file name with appended number, Naming is based upon the file type like snapshot and configuration.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="filetype"></param>
        /// <returns>returns file name</returns>
        public async Task<string> FileNaming(string filePath, string filetype)
        {
            try
            {
                string osDirectory = Environment.GetFolderPath(
                   Environment.SpecialFolder.LocalApplicationData);
                string completefolderpath = Path.Combine(osDirectory, filePath);
                // Extensions are removed before comparing, so names here are bare, such as
                // "Configuration(3)", and not full paths as in FolderNaming. A missing folder
                // throws, and the method returns null.
                string[] allFiles = Directory.GetFiles(completefolderpath).Select(filename => Path.GetFileNameWithoutExtension(filename)).ToArray();
                int Num = 0;
                int maxValue = 0;
                string fileName = null;
                string fileNameWithBracket = null;
                await Task.Delay(0);

                // A filetype other than "snapshot" or "configuration" leaves both names null. The
                // method then returns null, either directly for an empty folder or through the
                // exception StartsWith(null) raises.
                if (filetype == "snapshot")
                {
                    fileName = "Live Snapshot";
                    fileNameWithBracket = "Live Snapshot(";
                }
                else if (filetype == "configuration")
                {
                    fileName = "Configuration";
                    fileNameWithBracket = "Configuration(";
                }

                if (allFiles.Length == 0)
                {
                    return fileName;
                }
                // Same numbering as FolderNaming. With the files Configuration, Configuration(2)
                // and Configuration(7) in that order, the bare name sets maxValue to 2, (2) raises
                // it to 3 and (7) to 8, giving "Configuration(8)".
                foreach (var filname in allFiles)
                {
                    if (filname.StartsWith(fileNameWithBracket))
                    {
                        if (filname.Length > fileNameWithBracket.Length)
                        {
                            string bracketText = filname.Substring(fileNameWithBracket.Length, filname.Length - fileNameWithBracket.Length - 1);
                            if (int.TryParse(bracketText, out Num))
                            {
                                if (Num < maxValue)
                                {
                                    continue;
                                }
                                else
                                {
                                    maxValue = Num + 1;
                                }
                            }
                        }
                    }
                    else if (filname == fileName && Num == 0)
                    {
                        maxValue = Num + 2;
                    }
                }
                
                if (maxValue == 0)
                {
                    return fileName;
                }
                else
                {
                    // Adding the int and then the char to the string joins their text, for example
                    // giving "Live Snapshot(3)".
                    return fileNameWithBracket + maxValue + ')';
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Write data int file.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="data"></param>
        /// <returns>Returns true/false</returns>
        public async Task<bool> AppendDataIntoFile(BRIVONORFile file, string data)
        {
            try
            {
                await Task.Delay(0);
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                // AppendAllText creates the file if it is missing but not its directory, so a
                // missing Path gives false. No newline is added between calls.
                File.AppendAllText(Path.Combine(osDirectory, file.Path, file.FileName), data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Append a line into file.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="data"></param>
        /// <returns>Returns true/false</returns>
        public async Task<bool> AppendLineIntoFile(BRIVONORFile file, string data)
        {
            try
            {
                await Task.Delay(0);
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);

                var line = new string[1];
                line[0] = data;
                // AppendAllLines writes data followed by a line terminator, so each call adds one
                // line.
                File.AppendAllLines(Path.Combine(osDirectory, file.Path, file.FileName), line);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the file path based upon the file selection of the user.
        /// </summary>
        /// <param name="file"></param>
        /// <returns>Returns file path as string</returns>
        public string GetFilePath(BRIVONORFile file)
        {
            try
            {
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);
                // Only the directory is returned; FileName is not part of the result.
                return Path.Combine(osDirectory, file.Path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Writes specified string into application property file.
        /// </summary>
        /// <param name="BRIVONORFile"></param>
        /// <param name="xmlData"></param>
        /// <returns>Returns true/false</returns>
        public async Task<bool> WriteDataIntoApplicationPropertyFile(BRIVONORFile BRIVONORFile, string xmlData)
        {
            bool isFileSaveSuccess = false;
            try
            {
                await Task.Delay(0);
                // Same create-then-overwrite steps as WriteDataIntoFile, but without the timestamp
                // update on the main directory.
                CreateDirectoryIfNotExists(BRIVONORFile.Path);
                var osDirectory = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData);
                File.WriteAllText(Path.Combine(osDirectory, BRIVONORFile.Path, BRIVONORFile.FileName), xmlData);
                isFileSaveSuccess = true;
            }
            catch (Exception)
            {
                isFileSaveSuccess = false;
            }
            return isFileSaveSuccess;
        }

        /// <summary>
        /// Same numbering rules as FileNaming, but the names carry a "Demo__" prefix, so demo and
        /// ordinary files are numbered independently: "Configuration(3)" never matches
        /// "Demo__Configuration(".
        /// </summary>
        public async Task<string> DemoFileNaming(string filePath, string filetype)
        {
            try
            {
                string osDirectory = Environment.GetFolderPath(
                   Environment.SpecialFolder.LocalApplicationData);
                string completefolderpath = Path.Combine(osDirectory, filePath);
                string[] allFiles = Directory.GetFiles(completefolderpath).Select(filename => Path.GetFileNameWithoutExtension(filename)).ToArray();
                int Num = 0;
                int maxValue = 0;
                string fileName = null;
                string fileNameWithBracket = null;
                await Task.Delay(0);

                if (filetype == "snapshot")
                {
                    fileName = "Demo__Live Snapshot";
                    fileNameWithBracket = "Demo__Live Snapshot(";
                }
                else if (filetype == "configuration")
                {
                    fileName = "Demo__Configuration";
                    fileNameWithBracket = "Demo__Configuration(";
                }

                if (allFiles.Length == 0)
                {
                    return fileName;
                }

                foreach (var filname in allFiles)
                {
                    if (filname.StartsWith(fileNameWithBracket))
                    {
                        if (filname.Length > fileNameWithBracket.Length)
                        {
                            string bracketText = filname.Substring(fileNameWithBracket.Length,filname.Length - fileNameWithBracket.Length -1);
                            if (int.TryParse(bracketText, out Num))
                            {
                                if (Num < maxValue)
                                {
                                    continue;
                                }
                                else
                                {
                                    maxValue = Num + 1;
                                }
                            }
                        }
                    }
                    else if (filname == fileName && Num == 0)
                    {
                        maxValue = Num + 2;
                    }
                }

                if (maxValue == 0)
                {
                    return fileName;
                }
                else
                {
                    return fileNameWithBracket + maxValue + ')';
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

         /// <summary>
         /// Trims a full file path back to the "BRIVONOR" segment plus the one after it, keeping
         /// its drive. Example: "C:\A\BRIVONOR\S\f.xml" splits into C:, A, BRIVONOR, S and f.xml.
         /// IndexOf gives 2, Take(4) keeps C: through S, and Skip(1) drops the drive, which is put
         /// back with its separator, so the result is "C:\A\BRIVONOR\S".
         /// </summary>
         string GetMainDirectoryPath(string filePath)
        {
            // Null or empty input returns null without splitting.
            if (!string.IsNullOrEmpty(filePath))
            {
                // Only backslashes separate segments. If "BRIVONOR" is absent, IndexOf returns -1
                // and Take keeps only the first segment.
                string[] filepathArray = filePath.Split('\\');

                // Exact, case-sensitive match on the first "BRIVONOR" segment.
                int brivonorIndex = Array.IndexOf(filepathArray, "BRIVONOR");
                var filepath = filepathArray.Take(brivonorIndex + 2).ToArray();
                var drive = filepathArray[0] + "\\";
                return drive + Path.Combine(filepath.Skip(1).ToArray());
            }
            return null;
        }
    }
}
