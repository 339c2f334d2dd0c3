using System;

namespace LANVETEC.Model
{
    /// <summary>
    /// A fault code of the catalogue (FaultData), or a row of the fault history built from one with
    /// the time it was logged.
    /// </summary>
    public class Fault
    {
        /// <summary>
        /// A catalogue entry: the fault's number, its code (the catalogue key as hex), its short and
        /// display names, whether the unit keeps a snapshot with it, two further flags and its
        /// repair text.
        /// </summary>
        public Fault(int id, int code, string name, string displayName, bool snapshot, bool flag2, bool flag3, string help)
            : this(id, code.ToString("X2"), displayName, snapshot, help, null, default(DateTime))
        {
        }

        /// <summary>
        /// A fault history row.
        /// </summary>
        public Fault(int ID, string IDString, string DisplayName, bool Snapshot, string Description, string Timestamp, DateTime Timestampin24hr)
        {
            this.ID = ID;
            this.IDString = IDString;
            this.DisplayName = DisplayName;
            this.Snapshot = Snapshot;
            this.Description = Description;
            this.Timestamp = Timestamp;
            this.Timestampin24hr = Timestampin24hr;
        }

        public int ID { get; set; }
        public string IDString { get; set; }
        public string DisplayName { get; set; }
        public bool Snapshot { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The time shown, "MM/dd/yyyy hh:mm AM".
        /// </summary>
        public string Timestamp { get; set; }
        public DateTime Timestampin24hr { get; set; }
        /// <summary>
        /// Alternate rows of the history are shaded.
        /// </summary>
        public bool Odd { get; set; }
    }
}
