using System.Collections.Generic;
using System.Xml;

namespace LANVETEC.Model
{
    /// <summary>
    /// A dictionary that writes itself as XML and reads that XML back. DeviceList maps each unit's
    /// serial number to its folder name.
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public static SerializableDictionary<string, string> DeviceList { get; set; } = new SerializableDictionary<string, string>();

        /// <summary>
        /// Writes &lt;dictionary&gt; with one &lt;item key=".." value=".."/&gt; per pair.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("dictionary");
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                writer.WriteStartElement("item");
                writer.WriteAttributeString("key", pair.Key.ToString());
                writer.WriteAttributeString("value", pair.Value?.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads what WriteXml wrote.
        /// </summary>
        public static SerializableDictionary<string, string> ReadXml(XmlReader reader)
        {
            var dictionary = new SerializableDictionary<string, string>();
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "item")
                {
                    dictionary.Add(reader.GetAttribute("key"), reader.GetAttribute("value"));
                }
            }
            return dictionary;
        }
    }
}
