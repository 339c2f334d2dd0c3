/*
 * Holds one fault's identifier bytes, title, description and affected monitor items.
 */
namespace LANVETEC.Model
{
    public class ActiveFault
    {
        public byte[] Identifier;
        public string Title;
        public string Description;
        public MonitorItem[] MonitorItemsAffected;
    }
}
