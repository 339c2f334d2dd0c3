/*
 * Wraps an operation-mode byte together with description and capacity text, and decodes the low
 * seven bits of ID into named flags. GetInvalidStatusString joins those flags into one string,
 * from bit 6 down to bit 0.
 */
using LANVETEC.Helpers;

namespace LANVETEC.Model
{
    class OperationMode
    {

        public OperationMode(byte id, string description, string capacity)
        {
            ID = id;
            Description = description;
            Capacity = capacity;
        }

        public string Description { get; set; }
        public string Capacity { get; set; }
        public byte ID { get; set; }

        /// <summary>
        /// Each flag tests one bit of ID: G 0x01, O 0x02, Y1 0x04, Y2 0x08, W1 0x10, W2 0x20, D_Hum
        /// 0x40. For example, ID 0x0D sets G, Y1 and Y2.
        /// </summary>
        public bool G
        {
            get
            {
                return (ID & 0x1) !=0;
            }
        }

        public bool O
        {
            get
            {
                return (ID & 0x2) !=0;
            }
        }

        public bool Y1
        {
            get
            {
                return (ID & 0x4) !=0;
            }
        }

        public bool Y2
        {
            get
            {
                return (ID & 0x8) != 0;
            }
        }

        public bool W1
        {
            get
            {
                return (ID & 0x10) !=0;
            }
        }

        public bool W2
        {
            get
            {
                return (ID & 0x20) != 0;
            }
        }

        public bool D_Hum
        {
            get
            {
                return (ID & 0x40) != 0;
            }
        }

        /// <summary>
        /// Bit 0x80 of ID is never read, and the literal leading 0 fills its place. IDs 0x05 and
        /// 0x85 therefore produce the same string.
        /// </summary>
        public string GetInvalidStatusString()
        {
            return string.Format("0{0}{1}{2}{3}{4}{5}{6}", D_Hum.ToStringValue(), W2.ToStringValue(), W1.ToStringValue(), Y2.ToStringValue(), Y1.ToStringValue(), O.ToStringValue(), G.ToStringValue());
        }


    }
}
