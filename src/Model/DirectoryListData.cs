namespace LANVETEC.Model
{
    /// <summary>
    /// An entry of UnitDataManagement's directory and file lists.
    /// </summary>
    public class DirectoryListData
    {
    }
}
