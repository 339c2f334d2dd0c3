/*
 * Runs FileHandlingService and DeviceListHandlingService on files under LocalApplicationData,
 * which each test instance points at a fresh temp folder through XDG_DATA_HOME and deletes on
 * Dispose. Snapshots are saved by serial number: the first unit gets the folder "Heat Pump
 * Controller", each later new unit a numbered one, and the device file maps every serial to its
 * folder. The tests read snapshots back, check that repeated live snapshots get distinct names and
 * that a fault snapshot replaces the earlier one. They also check that renaming or deleting a
 * folder updates the device file, and round-trip the properties string.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LANVETEC.Model;
using LANVETEC.Service.FileOperation;
using Xunit;

namespace LANVETEC.Tests
{
    /// <summary>
    /// Snapshots, unit folders, the device file and the properties file, kept under
    /// LocalApplicationData, which each test points at a folder of its own.
    /// </summary>
    public class StoredDataTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps the files of one test from being seen by another.
        /// </summary>
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "lanvetec-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The relative path of the unit folders under the data folder, as the folder model takes
        /// it.
        /// </summary>
        private readonly string unitsFolder = Path.Combine("BRIVONOR_APP", "BRIVONOR");

        public StoredDataTests()
        {
            Directory.CreateDirectory(dataFolder);
            // LocalApplicationData under Mono.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataFolder);
            // If the runtime did not read XDG_DATA_HOME, this fails the test at once rather than
            // let it write into the real application data folder.
            Assert.Equal(dataFolder, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
        }

        public void Dispose()
        {
            // The recursive delete removes every snapshot, device and properties file the test
            // made.
            Directory.Delete(dataFolder, true);
        }

        [Fact]
        public async Task SnapshotIsSavedInTheUnitsFolderAndReadBack()
        {
            // Byte values count up and wrap past 255, so any reordering or truncation in the saved
            // file shows in the compare.
            byte[] snapshot = Enumerable.Range(0, 6 + 432).Select(i => (byte)i).ToArray();

            FileDetails saved = await FileHandlingService.SaveSnapshot("SN-1", snapshot, "CurrentSnapshot");

            Assert.True(saved.FileSaveSuccess);
            Assert.Equal("Heat Pump Controller", saved.FolderName);
            Assert.Equal(saved.FolderName, await DeviceListHandlingService.Instance.GetValueForKey("SN-1"));
            BRIVONORFile file = (await FileHandlingService.GetSnapshotFiles(saved.FolderName)).Single();
            Assert.Equal(snapshot, await FileHandlingService.ReadSnapshotDataFromFile(file));
        }

        [Fact]
        public async Task EachNewUnitGetsAFolderOfItsOwnAndAKnownUnitKeepsIts()
        {
            string first = (await FileHandlingService.SaveSnapshot("SN-1", new byte[] { 1 }, "CurrentSnapshot")).FolderName;
            string second = (await FileHandlingService.SaveSnapshot("SN-2", new byte[] { 2 }, "CurrentSnapshot")).FolderName;
            string third = (await FileHandlingService.SaveSnapshot("SN-3", new byte[] { 3 }, "CurrentSnapshot")).FolderName;
            string firstAgain = (await FileHandlingService.SaveSnapshot("SN-1", new byte[] { 5 }, "CurrentSnapshot")).FolderName;

            // SN-2 and SN-3 are new units, so each gets the next number, while SN-1 again maps
            // back to its first folder.
            Assert.Equal(new[] { "Heat Pump Controller", "Heat Pump Controller(2)", "Heat Pump Controller(3)" }, new[] { first, second, third });
            Assert.Equal(first, firstAgain);
            // Both SN-1 snapshots sit in the one folder.
            Assert.Equal(2, (await FileHandlingService.GetSnapshotFiles(first)).Count);

            // A blank line in the device file does not lose the units listed around it.
            File.AppendAllText(Path.Combine(dataFolder, "BRIVONOR_APP", "DeviceManagementFile"), Environment.NewLine);
            Assert.Equal(first, (await FileHandlingService.SaveSnapshot("SN-1", new byte[] { 6 }, "CurrentSnapshot")).FolderName);
            Assert.Equal(third, await DeviceListHandlingService.Instance.GetValueForKey("SN-3"));
        }

        [Fact]
        public async Task EachLiveSnapshotOfAUnitGetsANameOfItsOwn()
        {
            for (int i = 0; i < 25; i++)
            {
                await FileHandlingService.SaveSnapshot("SN-1", new byte[] { (byte)i }, "CurrentSnapshot");
            }

            // Twenty-five saves back to back must yield twenty-five distinct file names, none
            // overwriting another.
            Assert.Equal(25, (await FileHandlingService.GetSnapshotFiles("Heat Pump Controller")).Select(f => f.FileName).Distinct().Count());
        }

        [Fact]
        public async Task FaultSnapshotReplacesTheUnitsEarlierOne()
        {
            await FileHandlingService.SaveSnapshot("SN-1", new byte[] { 1 }, "High Pressure Hard Lockout Fault");
            FileDetails saved = await FileHandlingService.SaveSnapshot("SN-1", new byte[] { 2 }, "Brownout Soft Lockout Fault");

            // Single fails if the first fault file had been kept beside the second.
            BRIVONORFile file = (await FileHandlingService.GetSnapshotFiles(saved.FolderName)).Single();
            Assert.EndsWith("Brownout Soft Lockout Fault", file.FileName);
            Assert.Equal(new byte[] { 2 }, await FileHandlingService.ReadSnapshotDataFromFile(file));
        }

        [Fact]
        public async Task RenamingAndDeletingAFolderKeepTheDeviceFileInStep()
        {
            string folderName = (await FileHandlingService.SaveSnapshot("SN-1", new byte[] { 1 }, "CurrentSnapshot")).FolderName;
            await FileHandlingService.SaveSnapshot("SN-2", new byte[] { 2 }, "CurrentSnapshot");
            // EditFolderName holds the wanted new name, here the one SN-2's folder already has.
            BRIVONORFolder folder = new BRIVONORFolder { FolderName = folderName, Path = unitsFolder, SerialNumber = "SN-1", EditFolderName = "Heat Pump Controller(2)" };

            // A name another folder has is refused, and the unit keeps its folder.
            Assert.False(await FileHandlingService.RenameFolder(folder));
            Assert.Equal(folderName, await DeviceListHandlingService.Instance.GetValueForKey("SN-1"));
            Assert.Single(await FileHandlingService.GetSnapshotFiles(folderName));

            folder.EditFolderName = "Site A";
            Assert.True(await FileHandlingService.RenameFolder(folder));
            Assert.Equal("Site A", await DeviceListHandlingService.Instance.GetValueForKey("SN-1"));
            Assert.Single(await FileHandlingService.GetSnapshotFiles("Site A"));

            // After the rename the folder is known by its new name, so FolderName must match it
            // before deleting.
            folder.FolderName = "Site A";
            Assert.True(await FileHandlingService.DeleteListofFolders(new[] { folder }.ToList()));
            Assert.Null(await DeviceListHandlingService.Instance.GetValueForKey("SN-1"));
            // GetSnapshotFiles returns null, not an empty list, for a folder that no longer
            // exists.
            Assert.Null(await FileHandlingService.GetSnapshotFiles("Site A"));
            // Deleting SN-1's folder leaves SN-2's entry untouched.
            Assert.Equal("Heat Pump Controller(2)", await DeviceListHandlingService.Instance.GetValueForKey("SN-2"));
        }

        [Fact]
        public async Task AcceptedTermsAreReadBackAtTheNextStart()
        {
            // In a fresh folder no properties file exists yet, so the read gives null.
            Assert.Null(await FileHandlingService.GetApplicationProperty());
            string properties = "IsTermsAndConditionChecked=True;IsUserGuideShow=False;IsConnectionGuideShow=False";

            Assert.True(await FileHandlingService.SaveApplicationProperty(properties));

            Assert.Equal(properties, await FileHandlingService.GetApplicationProperty());
        }
    }
}
