/*
 * Supplies the documents the app offers for viewing. Document is an immutable entry whose
 * BackgroundColor alternates with its ID. DocumentData keeps the entries in one shared dictionary
 * keyed by ID, filled by its private constructor when Instance is created.
 */
namespace LANVETEC.Model
{
    using System.Collections.Generic;

    public class Document
    {
        public Document(string filename, string type, string description, string action, string imageSource, int id)
        {
            Filename = filename;
            Type = type;
            Description = description;
            Action = action;
            ImageSource = imageSource;
            ID = id;
        }

        public string Filename { get; }

        public string Type { get; }

        public string Description { get; }

        public string Action { get; }

        public string ImageSource { get; }

        public int ID { get; }

        /// <summary>
        /// Parity picks the colour, so IDs 1, 2 and 3 give the second, first and second colours. A
        /// negative odd ID leaves remainder -1, which also takes the second.
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                // This is a simple way to alternate every number
                if (ID % 2 == 0)
                {
                    return "#f5f6f7";
                }
                else
                {
                    return "#FFCEDAE6";
                }
            }
        }
    }

    internal class DocumentData
    {
        public Dictionary<int, Document> Documents { get; } = new Dictionary<int, Document>();

        private DocumentData()
        {
            PopulateDictionary();
        }

        /// <summary>
        /// This method is public, but calling it again on Instance throws ArgumentException because
        /// keys 1 to 3 already exist.
        /// </summary>
        public void PopulateDictionary()
        {
            // Each key equals the Document's ID argument, so a lookup by key and that entry's
            // BackgroundColor agree on the same number.
            Documents.Add(1, new Document("SM_Rev_C_IOM.pdf", "Installation and Operation Manual (IOM)", "Greensource CDi Series SM Model - Rev C - Heat Pump Unit", "viewer", "pdficond.png", 1));
            Documents.Add(2, new Document("HPC_IOM.pdf", "Installation and Operation Manual (IOM)", "Greensource CDi Series SM Model - Rev C - Heat Pump Control (HPC)", "viewer", "pdficond.png", 2));
            Documents.Add(3, new Document("Ixdalin_EasyStart_IOM.pdf", "Installation and Operation Manual (IOM)", "Ixdalin EasyStart app", "viewer", "pdficond.png", 3));
        }

        public static DocumentData Instance { get; } = new DocumentData();
    }
}
