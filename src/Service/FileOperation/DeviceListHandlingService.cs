/*
 * Keeps a device list that maps serial numbers to folder names in one file, written as one
 * XML-serialized single-entry dictionary per line. ReadDictionaryFromFileLines rebuilds the whole
 * dictionary from those lines, while ReadDictionaryFromFile parses the entire file as one XML
 * document. RefreshDeviceManagementFile, RenameDictionaryElement and GetValueForKey each reload
 * the file into the static SerializableDictionary<string, string>.DeviceList. The two updaters
 * then edit that list, delete the file and write every remaining entry back through
 * AppendDictionaryToFile. Because DeviceList is static, each load replaces the list any earlier
 * caller was working with.
 */
using LANVETEC.Constant;
using LANVETEC.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace LANVETEC.Service.FileOperation
{
    public class DeviceListHandlingService
    {
        /// <summary>
        /// Shared instance; GetValueForKey loads the file through it rather than through the
        /// instance it was called on.
        /// </summary>
        public static DeviceListHandlingService Instance = new DeviceListHandlingService();

        /// <summary>
        /// The one file that every method here checks, reads, deletes or appends to.
        /// </summary>
        private readonly BRIVONORFile deviceManagementFile = new BRIVONORFile
        {
            FileName = "DeviceManagementFile",
            Path = "BRIVONOR_APP"
        };
        /// <summary>
        /// Creates the file only when it is not present yet; being async void, it returns to its
        /// caller before the creation finishes.
        /// </summary>
        private async void CreateDeviceManagementFile()
        {
            await StaticFileOperation.CreateFileIfNotExists(deviceManagementFile);
        }
        /// <summary>
        /// Callers await it, so the file is whole before they read or update it again. The loop
        /// works on the list it started with, even if a lookup replaces the shared one meanwhile.
        /// </summary>
        public async Task AppendDictionaryToFile()
        {
            SerializableDictionary<string, string> deviceList = SerializableDictionary<string, string>.DeviceList;
            // A null or empty list appends nothing, so after the delete in
            // RefreshDeviceManagementFile or RenameDictionaryElement no lines are written.
            if (deviceList != null && deviceList.Count > 0)
            {
                for (int i = 0; i < deviceList.Count; i++)
                {
                    // One entry per serialized dictionary. XmlWriter does not indent by default,
                    // so each entry stays on one line, and ReadDictionaryFromFileLines can parse
                    // the file line by line.
                    SerializableDictionary<string, string> tempDict = new SerializableDictionary<string, string>();
                    // ElementAtOrDefault enumerates the dictionary from its start up to position i
                    // on every pass.
                    var keyValuePair = deviceList.ElementAtOrDefault(i);
                    tempDict.Add(keyValuePair.Key, keyValuePair.Value);
                    string data = XmlSerializeDictionaryToString(tempDict);
                    // Lines are only ever appended here; the updaters delete the file first so
                    // that old entries are not written a second time.
                    await StaticFileOperation.AppendLineIntoFile(deviceManagementFile, data);
                }
            }
        }
        /// <summary>
        /// Returns null when the file is absent. Otherwise it returns whatever
        /// XmlDeserializeDictionaryFromString gives for the whole content, which is null if parsing
        /// throws; the empty dictionary created first is replaced by that result.
        /// </summary>
        public async Task<SerializableDictionary<string, string> > ReadDictionaryFromFile()
        {
            bool isFilePresent = await StaticFileOperation.IsFileAvailable(deviceManagementFile);
            string data;
            if (isFilePresent)
            {
                SerializableDictionary<string, string> deviceCollection = new SerializableDictionary<string, string>();
                data = await StaticFileOperation.ReadDataFromFile(deviceManagementFile);
                deviceCollection = XmlDeserializeDictionaryFromString(deviceCollection, data);
                return deviceCollection;
            }
            return null;
        }
        /// <summary>
        /// Returns null when the file is absent or ReadLinesFromFile gives null; otherwise it
        /// returns a dictionary, which is empty if no line parses.
        /// </summary>
        public async Task<SerializableDictionary<string, string>> ReadDictionaryFromFileLines()
        {
            bool isFilePresent = await StaticFileOperation.IsFileAvailable(deviceManagementFile);
            string[] data;
            if (isFilePresent)
            {

                SerializableDictionary<string, string> deviceCollection = new SerializableDictionary<string, string>();
                data = await StaticFileOperation.ReadLinesFromFile(deviceManagementFile);
                if (data != null)
                {
                    foreach (var item in data)
                    {
                        SerializableDictionary<string, string> lineEntry = XmlDeserializeDictionaryFromString(deviceCollection, item);
                        // Only the first entry of each parsed line is kept; a blank or unreadable
                        // line is skipped.
                        if (lineEntry != null)
                        {
                            deviceCollection.Add(lineEntry.FirstOrDefault().Key, lineEntry.FirstOrDefault().Value);
                        }
                    }
                    return deviceCollection;
                }
            }
            return null;
        }
        /// <summary>
        /// Removes every device whose SerialNumber appears in folderlist and rewrites the file with
        /// the rest; serial numbers not in the file are ignored. Returns false, with the file
        /// untouched, for a null list or when the file cannot be loaded.
        /// </summary>
        public async Task<bool> RefreshDeviceManagementFile(List<BRIVONORFolder> folderlist)
        {
            if (folderlist != null)
            {
                SerializableDictionary<string, string>.DeviceList = await ReadDictionaryFromFileLines();
                if (SerializableDictionary<string, string>.DeviceList != null)
                {
                    // The delete comes before the rewrite because AppendDictionaryToFile only
                    // appends. For example, entries A, B, C with a folder for B leave a file
                    // holding A and C.
                    await StaticFileOperation.DeleteFile(deviceManagementFile);
                    foreach (var folder in folderlist)
                    {
                        if (SerializableDictionary<string, string>.DeviceList.ContainsKey(folder.SerialNumber))
                        {
                            SerializableDictionary<string, string>.DeviceList.Remove(folder.SerialNumber);
                        }
                    }
                    await AppendDictionaryToFile();
                    return true;                    
                }
            }
            return false;
        }
        /// <summary>
        /// Sets the entry whose key equals folder.SerialNumber to folder.EditFolderName and
        /// rewrites the file. Returns true also when folder is null or the file cannot be loaded,
        /// with nothing changed; false only when an exception is caught.
        /// </summary>
        public async Task<bool> RenameDictionaryElement(BRIVONORFolder folder)
        {
            try
            {
                if (folder != null)
                {
                    SerializableDictionary<string, string> newElement = new SerializableDictionary<string, string>();
                    SerializableDictionary<string, string>.DeviceList = await ReadDictionaryFromFileLines();
                    if (SerializableDictionary<string, string>.DeviceList != null)
                    {                    
                        var CurrentElement = SerializableDictionary<string, string>.DeviceList.FirstOrDefault(r => r.Key == folder.SerialNumber);
                        newElement.Add(CurrentElement.Key, folder.EditFolderName);
                        // The old entry is removed before the renamed one is added, so the key is
                        // present only once when the list is written back.
                        SerializableDictionary<string, string>.DeviceList.Remove(folder.SerialNumber);
                        SerializableDictionary<string, string>.DeviceList.Add(newElement.FirstOrDefault().Key, newElement.FirstOrDefault().Value);
                        await StaticFileOperation.DeleteFile(deviceManagementFile);
                        await AppendDictionaryToFile();                        
                        return true;                    
                    }

                }
                return true;
            }
            catch(Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the dictionary's XML using XmlWriter's default settings and returns it as a
        /// string, or null if writing throws.
        /// </summary>
        public static string XmlSerializeDictionaryToString(SerializableDictionary<string, string> dictTobeSerialized)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(sb))
                {
                    dictTobeSerialized.WriteXml(writer);
                }

                // ToString runs after the using block because disposing the writer flushes its
                // buffered output into sb.
                return sb.ToString();
            }
            catch (Exception ee)
            {
                return null;
            }
        }
        /// <summary>
        /// Parses one XML string with processing instructions ignored; any exception while reading
        /// gives null.
        /// </summary>
        public static SerializableDictionary<string, string> XmlDeserializeDictionaryFromString(object var, string objectData)
        {
            try
            {
                SerializableDictionary<string, string> data = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreProcessingInstructions = true;
                using (TextReader reader = new StringReader(objectData))
                {
                    data = SerializableDictionary<string, string>.ReadXml(XmlReader.Create(reader, settings));
                }
                return data;
            }
            catch (Exception el)
            {
                return null;
            }
        }
        /// <summary>
        /// Reloads the file into the shared DeviceList, then returns the folder name stored for
        /// key. It returns null when the file is absent or the key is missing.
        /// </summary>
        public async Task<string> GetValueForKey(string key)
        {
            string FolderName = null;
            bool isValueAvailable = false;
            SerializableDictionary<string, string>.DeviceList = await Instance.ReadDictionaryFromFileLines();
            if (SerializableDictionary<string, string>.DeviceList != null && SerializableDictionary<string, string>.DeviceList.ContainsKey(key))
            {
                isValueAvailable = SerializableDictionary<string, string>.DeviceList.TryGetValue(key, out FolderName);
            }
            if (isValueAvailable)
            {
                return FolderName;
            }
            return null;
        }
    }
}
