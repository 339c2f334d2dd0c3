/*
 * Pairs a snapshot name with its raw byte content.
 */
namespace LANVETEC.Model
{
    public class SnapshotFileData
    {
        public string snapshotName { get; set; }
        public byte[] snapshotData { get; set; }
    }
}
