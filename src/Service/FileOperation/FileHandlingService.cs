using LANVETEC.Model;
using LANVETEC.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace LANVETEC.Service.FileOperation
{
    /// <summary>
    /// Static helpers that keep device data under BRIVONOR_APP/BRIVONOR, with one folder per device serial
    /// number holding SNAPSHOT and CONFIGURATION subfolders; the serial-to-folder mapping is kept
    /// through DeviceListHandlingService.
    /// </summary>
    public class FileHandlingService
    {
        /// <summary>
        /// This method is used to save the snapshot received from device to PC
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="snapshotData"></param>
        /// <param name="snapshotType"></param>
        /// <returns></returns>
        public static async Task<FileDetails> SaveSnapshot(string serialNumber, byte[] snapshotData, string snapshotType)
        {
            // A null or empty serial or type, or null data, returns null rather than a FileDetails
            // with FileSaveSuccess false. An empty byte array passes this check.
            if ((String.IsNullOrEmpty(serialNumber) != true) && (snapshotData != null) && (String.IsNullOrEmpty(snapshotType) != true))
            {
                FileDetails fileSaveDetails = new FileDetails();
                string FolderName = "";
                string FileName = "";
                bool fileSaveSuccess = false;
                bool isValueAvailable = false;
                // This is a relative path, so it resolves against the process's current directory.
                string FolderPath = Path.Combine(@"BRIVONOR_APP", "BRIVONOR");
                StaticFileOperation.CreateDirectoryIfNotExists(FolderPath);
                // A serial that is already known reuses its folder, so repeated saves from one
                // device collect in one place.
                FolderName = await DeviceListHandlingService.Instance.GetValueForKey(serialNumber);
                if (!String.IsNullOrEmpty(FolderName))
                    isValueAvailable = true;
                else
                {
                    // For an unknown serial the shared list is replaced with an empty one, so it
                    // holds only this serial-to-folder pair when it is added and passed to
                    // AppendDictionaryToFile.
                    SerializableDictionary<string, string>.DeviceList = new SerializableDictionary<string, string>();
                    // A new folder name is generated under BRIVONOR_APP/BRIVONOR for a device seen for the
                    // first time.
                    FolderName = await StaticFileOperation.GetFolderName(FolderPath);
                }
                StaticFileOperation.CreateDirectoryIfNotExists(Path.Combine(FolderPath, FolderName, "SNAPSHOT"));
                // The comparison is exact and case-sensitive; any other type is treated as a fault
                // snapshot and its text becomes the file name.
                if (snapshotType == "CurrentSnapshot")
                {
                    // The name comes from GetFileName with the base "snapshot" inside the SNAPSHOT
                    // folder.
                    FileName = await StaticFileOperation.GetFileName(Path.Combine(FolderPath, FolderName, "SNAPSHOT"), "snapshot");

                    // The bytes are stored as a hex string. ReadSnapshotDataFromFile converts them
                    // back with HexStringToByteArray.
                    fileSaveSuccess = await StaticFileOperation.WriteDataIntoFile(new BRIVONORFile() { FileName = FileName, Path = Path.Combine(FolderPath, FolderName, "SNAPSHOT") }, HPCConverterService.ByteArrayToHexString(snapshotData));
                }
                else
                {
                    FileName = snapshotType;
                    BRIVONORFile snapshotFile = new BRIVONORFile() { FileName = FileName, Path = Path.Combine(FolderPath, FolderName, "SNAPSHOT", "FAULT") };
                    BRIVONORFolder faultSnapshotFolder = new BRIVONORFolder() { FolderName = "FAULT", Path = Path.Combine(FolderPath, FolderName, "SNAPSHOT") };
                    // Only one fault snapshot is kept: if FAULT already holds files, the whole
                    // folder is deleted before the new one is written.
                    var FaultSnapshotFolderList = await StaticFileOperation.FileList(faultSnapshotFolder);
                    if (FaultSnapshotFolderList.Count != 0)
                        await StaticFileOperation.DeleteDirectory(faultSnapshotFolder);
              
                    fileSaveSuccess = await StaticFileOperation.WriteDataIntoFile(snapshotFile, HPCConverterService.ByteArrayToHexString(snapshotData));
                }
                // The mapping is recorded only for a serial that had no folder yet, and it is
                // recorded whether or not the write succeeded.
                if (!isValueAvailable)
                {
                    SerializableDictionary<string, string>.DeviceList.Add(serialNumber, FolderName);
                    await DeviceListHandlingService.Instance.AppendDictionaryToFile();
                }
                fileSaveDetails.FolderName = FolderName;
                fileSaveDetails.FileName = FileName;
                fileSaveDetails.FileSaveSuccess = fileSaveSuccess;
                return fileSaveDetails;
            }
            return null;
        }

        /// <summary>
        /// This method is used to save preconfigured sanpshot to PC
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="snapshotData"></param>
        /// <param name="snapshotType"></param>
        /// <returns></returns>
        public static async Task<FileDetails> SaveDemoSnapshot(string serialNumber, byte[] snapshotData, string snapshotType)
        {
            if ((String.IsNullOrEmpty(serialNumber) != true) && (snapshotData != null) && (String.IsNullOrEmpty(snapshotType) != true))
            {
                FileDetails fileSaveDetails = new FileDetails();
                string FolderName = "";
                string FileName = "";
                bool fileSaveSuccess = false;
                bool isValueAvailable = false;
                string FolderPath = Path.Combine(@"BRIVONOR_APP", "BRIVONOR");
                StaticFileOperation.CreateDirectoryIfNotExists(FolderPath);
                FolderName = await DeviceListHandlingService.Instance.GetValueForKey(serialNumber);
                if (!String.IsNullOrEmpty(FolderName))
                    isValueAvailable = true;
                else
                {
                    SerializableDictionary<string, string>.DeviceList = new SerializableDictionary<string, string>();
                    // Every unknown serial is mapped to this same fixed folder, so several serials
                    // can point to one demo folder.
                    FolderName = "Demo Heat Pump Controller";
                }
                StaticFileOperation.CreateDirectoryIfNotExists(Path.Combine(FolderPath, FolderName, "SNAPSHOT"));
                if (snapshotType == "CurrentSnapshot")
                {
                    FileName = "Demo__Live Snapshot";
                    BRIVONORFile demosnapshotFile = new BRIVONORFile() { FileName = FileName, Path = Path.Combine(FolderPath, FolderName, "SNAPSHOT") };
                    BRIVONORFolder demoSnapshotFolder = new BRIVONORFolder() { FolderName = "SNAPSHOT", Path = Path.Combine(FolderPath, FolderName) };
                    // The SNAPSHOT folder itself is deleted when it lists files, and its FAULT
                    // subfolder sits inside it. Only the fixed demo file is then written back.
                    var SnapshotFolderList = await StaticFileOperation.FileList(demoSnapshotFolder);
                    if (SnapshotFolderList.Count != 0)
                        await StaticFileOperation.DeleteDirectory(demoSnapshotFolder);            
                    fileSaveSuccess = await StaticFileOperation.WriteDataIntoFile(demosnapshotFile, HPCConverterService.ByteArrayToHexString(snapshotData));
                }
                else
                {
                    FileName = snapshotType;
                    BRIVONORFile snapshotFile = new BRIVONORFile() { FileName = FileName, Path = Path.Combine(FolderPath, FolderName, "SNAPSHOT", "FAULT") };
                    BRIVONORFolder faultSnapshotFolder = new BRIVONORFolder() { FolderName = "FAULT", Path = Path.Combine(FolderPath, FolderName, "SNAPSHOT") };
                    var FaultSnapshotFolderList = await StaticFileOperation.FileList(faultSnapshotFolder);
                    if (FaultSnapshotFolderList.Count != 0)
                        await StaticFileOperation.DeleteDirectory(faultSnapshotFolder);

                    fileSaveSuccess = await StaticFileOperation.WriteDataIntoFile(snapshotFile, HPCConverterService.ByteArrayToHexString(snapshotData));
                }
                if(!isValueAvailable)
                {
                    SerializableDictionary<string, string>.DeviceList.Add(serialNumber, FolderName);
                    await DeviceListHandlingService.Instance.AppendDictionaryToFile();
                }
                fileSaveDetails.FolderName = FolderName;
                fileSaveDetails.FileName = FileName;
                fileSaveDetails.FileSaveSuccess = fileSaveSuccess;
                return fileSaveDetails;
            }
            return null;
        }

        /// <summary>
        /// This method is used to save the configuration into PC 
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="currentConfig"></param>
        /// <returns></returns>
        public static async Task<FileDetails> SaveConfiguration(string serialNumber, ConfigDataTransfer currentConfig)
        {
            if ((String.IsNullOrEmpty(serialNumber) != true) && (currentConfig != null))
            {
                FileDetails fileSaveDetails = new FileDetails();
                string FolderName = "";
                string FileName = "";
                bool fileSaveSuccess = false;
                bool isValueAvailable = false;
                string FolderPath = Path.Combine(@"BRIVONOR_APP", "BRIVONOR");
                StaticFileOperation.CreateDirectoryIfNotExists(FolderPath);
                FolderName = await DeviceListHandlingService.Instance.GetValueForKey(serialNumber);
                if (!String.IsNullOrEmpty(FolderName))
                    isValueAvailable = true;
                else
                {
                    SerializableDictionary<string, string>.DeviceList = new SerializableDictionary<string, string>();
                    FolderName = await StaticFileOperation.GetFolderName(FolderPath);
                }
                StaticFileOperation.CreateDirectoryIfNotExists(Path.Combine(FolderPath, FolderName, "CONFIGURATION"));
                FileName = await StaticFileOperation.GetFileName(Path.Combine(FolderPath, FolderName, "CONFIGURATION"), "configuration");
                // XmlSerializeToString returns null if serialization throws, and that null is what
                // gets written.
                string serializedXML = XmlSerializeToString(currentConfig);
                fileSaveSuccess = await StaticFileOperation.WriteDataIntoFile(new BRIVONORFile() { FileName = FileName, Path = Path.Combine(FolderPath, FolderName, "CONFIGURATION") }, serializedXML);
                if (!isValueAvailable)
                {
                    SerializableDictionary<string, string>.DeviceList.Add(serialNumber, FolderName);
                    await DeviceListHandlingService.Instance.AppendDictionaryToFile();
                }
                fileSaveDetails.FolderName = FolderName;
                fileSaveDetails.FileName = FileName;
                fileSaveDetails.FileSaveSuccess = fileSaveSuccess;
                return fileSaveDetails;
            }
            return null;
        }

        /// <summary>
        /// This method is used to save preconfigured configuration into PC
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="currentConfig"></param>
        /// <returns></returns>
        public static async Task<FileDetails> SaveDemoConfiguration(string serialNumber, ConfigDataTransfer currentConfig)
        {
            if ((String.IsNullOrEmpty(serialNumber) != true) && (currentConfig != null))
            {
                FileDetails fileSaveDetails = new FileDetails();
                string FolderName = "";
                // The demo configuration always uses this fixed name, so each save replaces the
                // previous demo file.
                string FileName = "Demo__Configuration";
                bool fileSaveSuccess = false;
                bool isValueAvailable = false;
                string FolderPath = Path.Combine(@"BRIVONOR_APP", "BRIVONOR");
                StaticFileOperation.CreateDirectoryIfNotExists(FolderPath);
                FolderName = await DeviceListHandlingService.Instance.GetValueForKey(serialNumber);
                if (!String.IsNullOrEmpty(FolderName))
                    isValueAvailable = true;
                else
                {
                    SerializableDictionary<string, string>.DeviceList = new SerializableDictionary<string, string>();
                    FolderName = "Demo Heat Pump Controller";
                }
                StaticFileOperation.CreateDirectoryIfNotExists(Path.Combine(FolderPath, FolderName, "CONFIGURATION"));
                BRIVONORFile configurationFile = new BRIVONORFile() { FileName = FileName, Path = Path.Combine(FolderPath, FolderName,"CONFIGURATION") };
                BRIVONORFolder democonfigurationFolder = new BRIVONORFolder() { FolderName = "CONFIGURATION", Path = Path.Combine(FolderPath, FolderName) };
                // The CONFIGURATION folder is removed when it holds files, so only the fixed demo
                // configuration file remains after the write.
                var ConfigurationFolderList = await StaticFileOperation.FileList(democonfigurationFolder);
                if (ConfigurationFolderList.Count != 0)
                    await StaticFileOperation.DeleteDirectory(democonfigurationFolder);
                string serializedXML = XmlSerializeToString(currentConfig);
                fileSaveSuccess = await StaticFileOperation.WriteDataIntoFile(configurationFile, serializedXML);
                if (!isValueAvailable)
                {
                    SerializableDictionary<string, string>.DeviceList.Add(serialNumber, FolderName);
                    await DeviceListHandlingService.Instance.AppendDictionaryToFile();
                }           
                fileSaveDetails.FolderName = FolderName;
                fileSaveDetails.FileName = FileName;
                fileSaveDetails.FileSaveSuccess = fileSaveSuccess;
                return fileSaveDetails;
            }
            return null;
        }

        /// <summary>
        /// This method is used to get list of folders
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public static async Task<List<BRIVONORFolder>> GetAllFolders(BRIVONORFolder directory)
        {
            var folderList = await StaticFileOperation.DirectoryList(directory);
            var dict = await DeviceListHandlingService.Instance.ReadDictionaryFromFileLines();
            // Returns null, not an empty list, if either the folder listing or the device
            // dictionary could not be read.
            if (dict == null || folderList == null)
                return null;
            foreach (var folder in folderList)
            {
                // Several serials can map to one folder name; demo saves map every new serial to
                // the same fixed folder, so the last matching pair wins. With no match,
                // LastOrDefault gives a pair with null Key and Value, which the next check skips,
                // and SerialNumber stays unset.
                var pair = dict.Where(r => r.Value == folder.FolderName).LastOrDefault();
                if (pair.Key != null && pair.Value != null)
                {
                    folder.SerialNumber = pair.Key;
                }
            }
            // Folders are listed newest first by DateModifiedWithSeconds.
            folderList = folderList.OrderByDescending(r => r.DateModifiedWithSeconds).ToList();
            return folderList;
        }

        /// <summary>
        /// This method is used to get list of files in folder
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static async Task<List<BRIVONORFile>> GetAllFiles(BRIVONORFolder folder)
        {
            var filelist = await StaticFileOperation.FileList(folder);
            if (filelist == null)
                return null;
            // Files are listed newest first by DateModifiedWithSeconds.
            filelist = filelist.OrderByDescending(r => r.DateModifiedWithSeconds).ToList();
            return filelist;
        }

        /// <summary>
        /// This method returns snapshot files in folder
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static async Task<List<BRIVONORFile>> GetSnapshotFiles(BRIVONORFolder folder)
        {
            // Looks for SNAPSHOT directly inside the given device folder, meaning
            // folder.Path/folder.FolderName/SNAPSHOT.
            BRIVONORFolder SNAPSHOT = new BRIVONORFolder() { FolderName = "SNAPSHOT", Path = Path.Combine(folder.Path, folder.FolderName) };
            var directoryStatus = await StaticFileOperation.IsDirectory(SNAPSHOT);
            // A device that never saved a snapshot has no SNAPSHOT folder and yields null.
            if (!directoryStatus)
                return null;
            var filelist = await StaticFileOperation.CascadedFileList(SNAPSHOT);
            filelist = filelist.OrderByDescending(r => r.DateModifiedWithSeconds).ToList();
            if (filelist == null)
                return null;
            return filelist;
        }

        /// <summary>
        /// This method returns snapshot files in folder
        /// </summary>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public static async Task<List<BRIVONORFile>> GetSnapshotFiles(string folderName)
        {
            // This overload takes a bare device folder name and resolves it under BRIVONOR_APP/BRIVONOR.
            string FolderPath = Path.Combine(@"BRIVONOR_APP", "BRIVONOR");
            BRIVONORFolder SNAPSHOT = new BRIVONORFolder() { FolderName = "SNAPSHOT", Path = Path.Combine(FolderPath, folderName) };
            var directoryStatus = await StaticFileOperation.IsDirectory(SNAPSHOT);
            if (!directoryStatus)
                return null;
            var filelist = await StaticFileOperation.CascadedFileList(SNAPSHOT);
            filelist = filelist.OrderByDescending(r => r.DateModifiedWithSeconds).ToList();
            if (filelist == null)
                return null;
            return filelist;
        }

        /// <summary>
        /// This method return configuration files in folder
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static async Task<List<BRIVONORFile>> GetConfigurationFiles(BRIVONORFolder folder)
        {
            // CONFIGURATION is listed without cascading, so only files directly inside it are
            // returned.
            BRIVONORFolder CONFIGURATION = new BRIVONORFolder() { FolderName = "CONFIGURATION", Path = Path.Combine(folder.Path, folder.FolderName) };
            var directoryStatus = await StaticFileOperation.IsDirectory(CONFIGURATION);
            if (!directoryStatus)
                return null;
            var filelist = await StaticFileOperation.FileList(CONFIGURATION);
            filelist = filelist.OrderByDescending(r => r.DateModifiedWithSeconds).ToList();
            if (filelist == null)
                return null;
            return filelist;
        }

        /// <summary>
        /// This method returns snapshot data from file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static async Task<byte[]> ReadSnapshotDataFromFile(BRIVONORFile file)
        {
            var data = await StaticFileOperation.ReadDataFromFile(file);
            // This reverses the hex encoding used when the snapshot was saved.
            return HPCConverterService.HexStringToByteArray(data);
        }

        /// <summary>
        /// This method returns configuration data from file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static async Task<ConfigDataTransfer> ReadConfigurationDataFromFile(BRIVONORFile file)
        {
            ConfigDataTransfer savedConfig = new ConfigDataTransfer();
            var data = await StaticFileOperation.ReadDataFromFile(file);
            // The new instance only supplies the target type; the deserialized object replaces it.
            savedConfig = (ConfigDataTransfer)XmlDeserializeFromString(savedConfig, data);
            return savedConfig;
        }

        /// <summary>
        /// This method is used to delete all application folders
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> DeleteAll()
        {
            return await StaticFileOperation.DeleteAll();
        }

        /// <summary>
        /// This method is used to delete list of folders
        /// </summary>
        /// <param name="folderlist"></param>
        /// <returns></returns>
        public static async Task<bool> DeleteListofFolders(List<BRIVONORFolder> folderlist)
        {
            // The device list is updated before the folders are deleted, and it is not restored if
            // deletion then returns false.
            await DeviceListHandlingService.Instance.RefreshDeviceManagementFile(folderlist);
            return await StaticFileOperation.DeleteListofFolders(folderlist);
        }

        /// <summary>
        /// This method is used to delete list of files
        /// </summary>
        /// <param name="filelist"></param>
        /// <returns></returns>
        public static async Task<bool> DeleteListofFiles(List<BRIVONORFile> filelist)
        {
            return await StaticFileOperation.DeleteListofFiles(filelist);
        }

        /// <summary>
        /// This method is used to delete the folder
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static async Task<bool> DeleteFolder(BRIVONORFolder folder)
        {
            return await StaticFileOperation.DeleteDirectory(folder);
        }

        /// <summary>
        /// This method is used to delete the file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static async Task<bool> DeleteFile(BRIVONORFile file)
        {
            return await StaticFileOperation.DeleteFile(file);
        }

        /// <summary>
        /// This method is used to rename the folder
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static async Task<bool> RenameFolder(BRIVONORFolder folder)
        {
            // The folder is renamed first; the dictionary entry follows only when that succeeded,
            // so a name that is taken leaves both as they were.
            bool renamed = await StaticFileOperation.RenameFolder(folder, folder.EditFolderName);
            if (renamed)
            {
                await DeviceListHandlingService.Instance.RenameDictionaryElement(folder);
            }
            return renamed;
        }

        /// <summary>
        /// This method is used to rename the file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static async Task<bool> RenameFile(BRIVONORFile file)
        {
            return await StaticFileOperation.RenameFile(file, file.EditFileName);
        }

        /// <summary>
        /// This method is used to deserialize the object with properties
        /// </summary>
        /// <param name="var"></param>
        /// <param name="objectData"></param>
        /// <returns></returns>
        public static object XmlDeserializeFromString(Object var, string objectData)
        {
            // The target type is taken from the runtime type of var, so var must be a non-null
            // instance of the type to read.
            var serializer = new XmlSerializer(var.GetType());
            object result = null;
            using (TextReader reader = new StringReader(objectData))
            {
                // XmlSerializer throws InvalidOperationException on malformed XML; unlike
                // serialization, this is not caught here.
                result = serializer.Deserialize(reader);
            }
            return result;
        }

        /// <summary>
        /// This method is used to serialize the object with properties
        /// </summary>
        /// <param name="var"></param>
        /// <returns></returns>
        public static string XmlSerializeToString(Object var)
        {
            // Any serialization failure is turned into a null return instead of an exception.
            try
            {
                // Create an instance of the XmlSerializer class;
                StringBuilder stringBuilder = new StringBuilder();
                using (StringWriter writer = new StringWriter(stringBuilder))
                {
                    var serializer = new XmlSerializer(var.GetType());
                    serializer.Serialize(writer, var);
                }
                return stringBuilder.ToString();
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// This method is used to share the data in file with PCD
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        public static async Task<bool> SaveApplicationProperty(string details)
        {
            return await StaticFileOperation.WriteDataIntoApplicationPropertyFile(ApplicationPropertyManagementFile, details);
        }

        /// <summary>
        /// This method is used to read the shared data from file
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetApplicationProperty()
        {
            return await StaticFileOperation.ReadDataFromFile(ApplicationPropertyManagementFile);
        }

        /// <summary>
        /// The property file sits directly in BRIVONOR_APP, beside the BRIVONOR device folders rather than
        /// inside one.
        /// </summary>
        private static readonly BRIVONORFile ApplicationPropertyManagementFile = new BRIVONORFile() { FileName = "ApplicationPropertyManagementFile", Path = Path.Combine(@"BRIVONOR_APP") };
    }
}
