/*
 * Builds and parses frames of a byte protocol made of a sync byte, a length byte, source and
 * destination addresses, a two-byte config code written high byte first, a flags byte, the payload
 * and a trailing check byte computed from a lookup table. Outgoing frames come from the field
 * constructor, usually through the two static generators. ByteArray serializes them, splitting
 * payloads over 248 bytes into chained frames that carry PAYLOAD_NOT_COMPLETE on all but the last.
 * The byte-array constructor reverses this: it parses one frame and recurses on any trailing bytes
 * to rejoin the payload. Parse errors are not thrown to callers; they are recorded as flags that
 * IsErrorMessage reports.
 */
using LANVETEC.Common.Constant;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANVETEC.Service
{
    public class ECPFrameService
    {
        public const string TAG = "ECPMessageService: ";

        public const byte SYNC_SIGNAL = 0xFC;

        public const int LENGTH_INDEX = 1;
        public const int SOURCE_INDEX = 2;
        public const int DESTINATION_INDEX = 3;
        public const int CONFIG_CODE_INDEX = 4;
        public const int FLAGS_INDEX = 6;
        public const int PAYLOAD_START_BYTE_INDEX = 7;

        /// <summary>
        /// Check byte read from a received frame. Only the parsing constructor sets it, so built
        /// frames keep zero here and PrettyPrint shows that.
        /// </summary>
        private byte crc;
        private Address destination;
        public byte[] Content { get; private set; }
        /// <summary>
        /// Value of the length byte: header bytes 1 to 6 plus the payload, so a frame is length + 2
        /// bytes long and its check byte sits at index length + 1. Example: a 10-byte payload gives
        /// length 16 and an 18-byte frame.
        /// </summary>
        private int length;
        private int payloadLength;
        public byte RetryCount;
        public ushort RetryTimeout;
        public HPCConfigCode ConfigCode { get; }
        private Address source;
        private HashSet<Flag> flags = new HashSet<Flag>();

        /// <summary>
        /// Payload split into chunks of at most 248 bytes, one per frame. Element 0 goes in this
        /// frame, and ByteArray turns each later element into a chained frame.
        /// </summary>
        private readonly List<byte[]> payloadList = new List<byte[]>();

        public ECPFrameService(byte[] message)
        {
            if (message == null || message.Length < 7)
            {
                // Short or unsynced input is kept as Content and reported as a CRC error.
                this.Content = message ?? new byte[0];
                this.flags.Add(Flag.CRC_ERR);
                return;
            }
            if (message[0] != SYNC_SIGNAL)
            {
                this.Content = message;
                this.flags.Add(Flag.CRC_ERR);
                return;
            }
            this.Content = message;
            try
            {
                // Clamps the declared length to at least 6 (an empty payload) and at most
                // message.Length - 2, so the check byte index length + 1 stays inside the array.
                // Example: 10 bytes with length byte 40 give length 8, a 2-byte payload and the
                // check byte at index 9.
                this.length = Math.Min(message.Length - 2, Math.Max(6, (int)message[LENGTH_INDEX]));
                this.source = (Address) message[SOURCE_INDEX];
                this.destination = (Address) message[DESTINATION_INDEX];
                this.flags = CalculateFlags(message[FLAGS_INDEX]);
                // BitConverter reads in machine byte order. With the pair swapped, a little-endian
                // machine reads the code high byte first, as ByteArray writes it.
                this.ConfigCode = (HPCConfigCode)BitConverter.ToInt16(new[] { message[CONFIG_CODE_INDEX + 1], message[CONFIG_CODE_INDEX] }, 0);
                this.payloadLength = this.length - PAYLOAD_START_BYTE_INDEX + 1;
                byte[] payload = new byte[this.payloadLength];

                if (this.payloadLength > 0)
                {
                    Array.Copy(message, PAYLOAD_START_BYTE_INDEX, payload, 0, this.payloadLength);
                }
                this.payloadList.Add(payload);
                this.crc = message[this.length + 1];
                // Bytes past the first frame are treated as the next chained frame and parsed
                // recursively, so a run of frames is joined into one payload.
                if (message.Length > this.length + 2)
                {
                    var moreMessage = new byte[message.Length - (this.length + 2)];

                    Array.Copy(message, this.length + 2, moreMessage, 0, moreMessage.Length);
                    Array.Copy(message, 0, this.Content, 0, this.length + 2);
                    var eCPFNextMessage = new ECPFrameService(moreMessage);
                    var newPayload = new byte[this.payloadLength + eCPFNextMessage.payloadLength];
                    Array.Copy(this.payloadList[0], 0, newPayload, 0, this.payloadLength);
                    Array.Copy(eCPFNextMessage.GetPayload(), 0, newPayload, this.payloadLength, eCPFNextMessage.payloadLength);
                    this.SetPayload(newPayload);
                    // This must follow SetPayload, which re-adds PAYLOAD_NOT_COMPLETE whenever the
                    // joined payload exceeds 248 bytes. A continuation frame that is corrupt or
                    // incomplete leaves the flag, so the whole message is an error.
                    if (!eCPFNextMessage.IsErrorMessage())
                    {
                        this.flags.Remove(Flag.PAYLOAD_NOT_COMPLETE);
                    }
                }
                else if (!IsPayloadComplete())
                {
                    // A lone frame still flagged PAYLOAD_NOT_COMPLETE throws here, but the catch
                    // below swallows the exception. The flag stays, so IsErrorMessage reports the
                    // frame.
                    throw new ArgumentException("HPC:Missing additional messages to complete payload", HPCConverterService.ByteArrayToString(message));
                }
            }
            catch (Exception)
            {
                // Ignore
            }
            // Runs even after a caught exception. It compares the received check byte with one
            // recomputed over bytes 0 to length of Content.
            if (this.crc != GetCRC())
            {
                this.flags.Add(Flag.CRC_ERR);
            }
        }

        public ECPFrameService(Address source, Address destination, HPCConfigCode cmd, Flag[] flags, byte[] payload,
            ushort timeout, byte count)
        {
            this.RetryTimeout = timeout;
            this.RetryCount = count;
            // Flags must be set before SetPayload, because SetFlags replaces the whole set and
            // would drop the PAYLOAD_NOT_COMPLETE flag that SetPayload adds.
            SetFlags(flags);
            this.destination = destination;
            this.source = source;
            this.ConfigCode = cmd;
            this.payloadLength = payload.Length;
            this.SetPayload(payload);
            // ByteArray sets Content to the first frame only, so this assignment replaces it with
            // every frame concatenated. GetLength then counts all of them.
            this.Content = ByteArray();
        }

        /// <summary>
        /// True when the argument carries RESPONSE, has the same config code and has the same read
        /// or write direction as this frame. Addresses are not compared.
        /// </summary>
        public bool IsResponseTo(ECPFrameService response)
        {
             return ((response.ConfigCode == this.ConfigCode) && (response.IsResponse()) && (response.IsWriteMessage() == this.IsWriteMessage()));
        }

        public bool IsResponse()
        {
            return this.flags.Contains(Flag.RESPONSE);
        }

        /// <summary>
        /// Adds every Flag whose bits are all set in the byte, so a multi-bit value matches only
        /// when all of its bits are present.
        /// </summary>
        private HashSet<Flag> CalculateFlags(byte value)
        {
            var flags = new HashSet<Flag>();
            Flag[] allValues = (Flag[])Enum.GetValues(typeof(Flag));
            foreach (var flag in allValues)
            {
                if ((value & (byte)flag) == (byte)flag)
                {
                    flags.Add(flag);
                }
            }
            return flags;
        }

        #region API
        /// <summary>
        /// Read request from SCT to HPC with no flags and an empty payload, which gives an 8-byte
        /// frame with length 6.
        /// </summary>
        public static ECPFrameService GenerateRequestMessage(HPCConfigCode configCode, ushort retryTimeout, byte retryCount)
        {
            return new ECPFrameService(Address.SCT, Address.HPC, configCode, new Flag[0], new byte[] { }, retryTimeout, retryCount);
        }

        /// <summary>
        /// Uses the same addresses with the WRITE flag. A payload over 248 bytes serializes as
        /// several chained frames.
        /// </summary>
        public static ECPFrameService GenerateWriteMessage(HPCConfigCode configCode, byte[] payload, ushort retryTimeout, byte retryCount)
        {
            return new ECPFrameService(Address.SCT, Address.HPC, configCode,
                new[] { Flag.WRITE }, payload, retryTimeout, retryCount);
        }
        #endregion

        /// <summary>
        /// Writes the first chunk into Content as a full frame, then appends one frame per later
        /// chunk, each built with fixed retry values 500 and 1. Example: a 300-byte payload gives a
        /// 256-byte first frame and a 60-byte second, so 316 bytes are returned.
        /// </summary>
        public byte[] ByteArray()
        {
            byte flag_value = 0x00;
            if (payloadList.Count > 1) {
                flags.Add(Flag.PAYLOAD_NOT_COMPLETE);
            }
            foreach (var flag in flags)
            {
                flag_value = (byte)(flag_value | (byte)flag);
            }

            this.Content = new byte[length + 2];
            Content[0] = SYNC_SIGNAL;
            Content[SOURCE_INDEX]       = (byte)source;
            Content[DESTINATION_INDEX]  = (byte)destination;
            Content[LENGTH_INDEX]       = (byte)length;
            Content[CONFIG_CODE_INDEX]     = (byte)((int)ConfigCode >> 8 & 0xFF);
            Content[CONFIG_CODE_INDEX+1]     = (byte)((int)ConfigCode & 0xFF);
            Content[FLAGS_INDEX]        = flag_value;
            Array.Copy(payloadList.ElementAt(0), 0, Content, PAYLOAD_START_BYTE_INDEX, payloadList.ElementAt(0).Length);
            // GetCRC reads Content, so the check byte is computed only after all earlier bytes are
            // in place. It covers indices 0 to length, not its own slot.
            Content[length + 1]         = GetCRC();
            List<byte> allBytes = new List<byte>();
            allBytes.AddRange(Content);

            for (int i = 1; i < payloadList.Count; i++)
            {
                byte[] payload = payloadList.ElementAt(i);

                var contextFlag = flags.ToArray();

                //if it is the last message to send, remove not complete flag
                if (i == payloadList.Count - 1)
                {
                    // This also removes the flag from this frame's own set, so after the call
                    // IsPayloadComplete reports true until SetPayload or ByteArray adds it again.
                    flags.Remove(Flag.PAYLOAD_NOT_COMPLETE);
                    contextFlag = flags.ToArray();
                }

                ECPFrameService message = new ECPFrameService(source, destination, ConfigCode, contextFlag, payload, 500, 1);
                allBytes.AddRange(message.ByteArray());
            }
            return allBytes.ToArray();
        }

        public bool IsReadMessage()
        {
            return !this.flags.Contains(Flag.WRITE);
        }

        public bool IsWriteMessage()
        {
            return this.flags.Contains(Flag.WRITE);
        }

        /// <summary>
        /// Declared without override, so it runs only through an ECPFrameService-typed reference;
        /// through object, the default ToString runs.
        /// </summary>
        public String ToString()
        {
            return HPCConverterService.ByteArrayToString(this.Content);
        }

        /// <summary>
        /// For a parsed run of frames this is the joined payload size set by SetPayload.
        /// </summary>
        public int GetPayloadLength()
        {
            return this.payloadLength;
        }

        public String PrettyPrint()
        {
            String str = "";
            str += this.source + "\t";
            str += this.destination + "\t";
            str += this.ConfigCode + "\t";
            foreach (var flag in flags)
            {
                str += flag + " ";
            }
            str += '\t' + GetPayloadAsString();
            str += '\t' + HPCConverterService.ByteArrayToString(new byte[] { this.crc });
            return str;
        }

        public int NumberOfMessages()
        {
            return this.payloadList.Count();
        }

        public string GetPayloadAsString()
        {
            String payloadString = "";
            foreach (var bytes in payloadList)
            {
                payloadString += HPCConverterService.ByteArrayToString(bytes);
            }
            return payloadString;
        }

        /// <summary>
        /// PAYLOAD_NOT_COMPLETE counts as an error, so a frame still awaiting continuation frames
        /// is reported the same way as a corrupt one.
        /// </summary>
        public bool IsErrorMessage()
        {
            return 
                this.flags.Contains(Flag.CRC_ERR) ||
                this.flags.Contains(Flag.BUS_ERR) ||
                this.flags.Contains(Flag.CMD_ERR) ||
                this.flags.Contains(Flag.PAYLOAD_NOT_COMPLETE);
        }

        public byte GetCRC()
        {
            byte crc = 0x00;
            // Without at least length + 1 bytes there is nothing to check, and the result stays
            // zero.
            if (Content.Length > this.length)
            {
                byte[] dataForCRC = new byte[this.length + 1];
                Array.Copy(this.Content, 0, dataForCRC, 0, this.length + 1);

                String tablestring =
                    "00070E091C1B1215383F363124232A2D70777E796C6B6265484F464154535A5DE0E7EEE9FCFBF2F5D8DFD6D1C4C3CACD90979E998C8B8285A8AFA6A1B4B3BABDC7C0C9CEDBDCD5D2FFF8F1F6E3E4EDEAB7B0B9BEABACA5A28F88818693949D9A2720292E3B3C35321F18111603040D0A5750595E4B4C45426F68616673747D7A898E878095929B9CB1B6BFB8ADAAA3A4F9FEF7F0E5E2EBECC1C6CFC8DDDAD3D4696E676075727B7C51565F584D4A4344191E171005020B0C21262F283D3A33344E49404752555C5B7671787F6A6D64633E39303722252C2B0601080F1A1D1413AEA9A0A7B2B5BCBB9691989F8A8D8483DED9D0D7C2C5CCCBE6E1E8EFFAFDF4F3";

                byte[] crctable = HPCConverterService.HexStringToByteArray(tablestring);
                int index = 0;
                for (int element = 0; element < (this.length + 1); element++)
                {
                    // Each byte is XORed into the running value, and the table entry at that index
                    // becomes the new running value.
                    index = ((crc & 0xff) ^ (dataForCRC[element] & 0xff));
                    crc = crctable[index % crctable.Length];
                }
            }
            return crc;
        }

        /// <summary>
        /// Replaces the whole set, discarding any flags that SetPayload or parsing added.
        /// </summary>
        public void SetFlags(Flag[] flags)
        {
            this.flags = new HashSet<Flag>();
            foreach (var flag in flags)
            {
                this.flags.Add(flag);
            }
        }

        /// <summary>
        /// Content length, which covers every chained frame, not just the first.
        /// </summary>
        public int GetLength()
        {
            return this.Content.Length;
        }

        public bool IsPayloadComplete()
        {
            return !this.flags.Contains(Flag.PAYLOAD_NOT_COMPLETE);
        }

        public void AddPayload(byte[] additionalPayload)
        {
            List<byte> newPayload = new List<byte>();
            // The whole payload is re-split into chunks, and length follows it.
            newPayload.AddRange(this.GetPayload());
            newPayload.AddRange(additionalPayload);
            SetPayload(newPayload.ToArray());
        }

        /// <summary>
        /// Concatenates the chunks in order, undoing the split made by SetPayload.
        /// </summary>
        public byte[] GetPayload()
        {
            List<byte> allBytes = new List<byte>();
            foreach (byte[] bytes in payloadList)
            {
                allBytes.AddRange(bytes);
            }
            return allBytes.ToArray();
        }

        /// <summary>
        /// Sets length to the first frame's length.
        /// </summary>
        public void SetPayload(byte[] payload)
        {
            payloadList.Clear();
            this.payloadLength = payload.Length;
            // At least one chunk, so an empty payload still yields one empty frame. Example: 600
            // bytes give 3 chunks of 248, 248 and 104.
            int numberOfPayloads = Math.Max(1,(int) Math.Ceiling(payload.Length/248d));
            if (numberOfPayloads > 1) {
                // The flag is never removed here; callers such as the parsing constructor remove
                // it themselves.
                flags.Add(Flag.PAYLOAD_NOT_COMPLETE);
            }
            // 254 is the first frame's length with a full 248-byte chunk. Later chunks get their
            // own length when ByteArray builds their frames.
            length = Math.Min(254, this.payloadLength + 6);
            for (int i = 0; i < numberOfPayloads; ++i) {
                int currentPayloadLenght = Math.Min(248, payload.Length - i*248);
                byte[] currentPayload = new byte[currentPayloadLenght];
                Array.Copy(payload, i*248, currentPayload, 0, currentPayloadLenght);
                payloadList.Add(currentPayload);
            }
        }

        /// <summary>
        /// Frames are equal when their config codes match, whatever their flags, addresses or
        /// payload, so a request and its response compare equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            ECPFrameService t = obj as ECPFrameService;
            if (t == null)
                return false;

            if (!this.ConfigCode.Equals(t.ConfigCode))
                return false;
           return true;
    }

        public override int GetHashCode()
        {
            // Hashes only the config code, consistent with Equals.
            return ConfigCode.GetHashCode();
        }
    }
    
}
