/*
 * Holds one row of string cells: an Empty column followed by twelve timestamp columns.
 */
namespace LANVETEC.Model
{
    public class LiveMonitorData
    {
        public string Empty { get; set; }
        public string Timestamp1 { get; set; }
        public string Timestamp2 { get; set; }
        public string Timestamp3 { get; set; }
        public string Timestamp4 { get; set; }
        public string Timestamp5 { get; set; }
        public string Timestamp6 { get; set; }
        public string Timestamp7 { get; set; }
        public string Timestamp8 { get; set; }
        public string Timestamp9 { get; set; }
        public string Timestamp10 { get; set; }
        public string Timestamp11 { get; set; }
        public string Timestamp12 { get; set; }

        /// <summary>
        /// Every property stays null until it is set individually.
        /// </summary>
        public LiveMonitorData()
        {

        }
        

    }
}
