/*
 * Holds two settable strings, a type and a description, for one list entry.
 */
using System;

namespace LANVETEC.Model
{
    public class PdfListModel
    {
        public string Type { get; set; }
        public string Description { get; set; }
    }
}
