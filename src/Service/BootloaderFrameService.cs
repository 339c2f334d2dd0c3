#pragma warning disable CC0045

namespace LANVETEC.Service
{
    using Common.Constant;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Message frame:
    /// 01	Header “SOH” ST link header SOH (0x01)
    /// XX	Command type See command code definitions
    /// xx	Payload Data(payload) Command-specified
    /// xx	Checksum Packet CRC16 CRC16_CCITT without escape character only
    /// 04	Trailer End Of Transmission (EOT) (0x04)
    /// Notes: The control characters SOH (0x01), EOT (0x04) and DLE (0x10) should be "stuffed”
    /// with a DLE character. This is done to prevent a control character within the frame from being "seen" by the receiver as a true control character.
    /// For example, if character 1005(hex) is to be transmitted, it must be "stuffed" with a
    /// DLE, resulting in 10 10 05 being transmitted over the channel. 
    /// </summary>
    public class BootloaderFrameService
    {
        // control characters
        /// <summary>
        /// Header 
        /// </summary>
        public const byte SOH = 0x01;
        /// <summary>
        /// Trailer
        /// </summary>
        public const byte EOT = 0x04;
        /// <summary>
        /// Escape marker
        /// </summary>
        public const byte DLE = 0x10;
        /// <summary>
        /// The two CRC bytes as built for sending or as read from a received frame.
        /// </summary>
        private byte[] crc;
        private int length;

        /// <summary>
        /// These are only stored here and play no part in building or parsing a frame.
        /// </summary>
        public byte RetryCount;
        public ushort RetryTimeout;

        /// <summary>
        /// Constructor for sending frames
        /// </summary>
        /// <param name="command"></param>
        /// <param name="payload"></param>
        /// <param name="timeout"></param>
        /// <param name="count"></param>
        public BootloaderFrameService(BootloaderCommand command, byte[] payload, ushort timeout, byte count)
        {
            this.RetryTimeout = timeout;
            this.RetryCount = count;

            this.Command = command;
            this.Payload = payload;

            // single command + payload + crc
            byte[] concat = new byte[payload.Length + 1 + 2];
            // Layout is command, payload, then two CRC bytes. A 3-byte payload gives 6 bytes, and
            // the CRC covers the first 4.
            concat[0] = (byte)command;

            // Payload must not be null. An empty payload gives a 3-byte body of command plus CRC.
            if (payload.Length > 0)
            {
                Array.Copy(payload, 0, concat, 1, payload.Length);
            }

            //only command + payload without crc  
            this.crc = this.CalculateCrc(concat, (uint)(concat.Length - 2));
            // The CRC is computed before escaping, so it covers the unstuffed bytes, and its own
            // bytes get stuffed too.
            Array.Copy(this.crc, 0, concat, concat.Length - 2, this.crc.Length);

            // escape marker causes troubles
            byte[] escapedPayload = this.Escape(concat);

            // A 6-byte body with one control byte escapes to 7 bytes, so the frame is 9 bytes.
            this.length = escapedPayload.Length + 2; // 2 = SOH + EOT

            //create the full frame
            this.Content = new byte[this.length];
            this.Content[0] = SOH;
            Array.Copy(escapedPayload, 0, this.Content, 1, escapedPayload.Length);
            this.Content[this.length - 1] = EOT;
        }

        /// <summary>
        /// Constructor for received frames
        /// </summary>
        /// <param name="content"></param>
        public BootloaderFrameService(byte[] content)
        {
            // not the min length, return
            if (content == null || content.Length < 5)
            {
                // A rejected frame leaves Content, Payload and the CRC null, Command at its
                // default and IsCRCError false. Five bytes is the minimum: SOH, command, two CRC
                // bytes and EOT.
                return;
            }

            this.length = content.Length;

            // SOH
            if (content[0] != SOH)
            {
                return;
            }

            // EOT
            if (content[this.length - 1] != EOT)
            {
                return;
            }

            // CRC
            byte[] calcCrc = new byte[this.length - 3];
            // The fixed offsets only hold for a frame whose DLE stuffing is already removed. For
            // an 8-byte frame the CRC input is bytes 0 to 4, the CRC is bytes 5 and 6, and EOT is
            // byte 7.
            Array.Copy(content, calcCrc, this.length - 3);
            this.crc = new byte[2];
            Array.Copy(content, this.length - 3, this.crc, 0, 2);

           var newCrc =  this.CalculateCrc16(calcCrc);

            // CRC error
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(newCrc, this.crc))
            {
                // A CRC mismatch does not stop parsing, so Command and Payload are still filled.
                this.IsCRCError = true;
            }

            // Command
            this.Command = (BootloaderCommand)content[1];

            // Payload
            this.Payload = new byte[this.length - 5];
            // An 8-byte frame gives a 3-byte payload, copied from index 2.
            Array.Copy(content, 2, this.Payload, 0, this.length - 5);

            // Stores the caller's array itself, not a copy.
            this.Content = content;
        }

        /// <summary>
        /// Content of frame
        /// </summary>
        public byte[] Content { get; }

        /// <summary>
        /// Command of frame
        /// </summary>
        public BootloaderCommand Command { get; }

        /// <summary>
        /// Payload of frame
        /// </summary>
        public byte[] Payload { get; }

        /// <summary>
        /// Checks if there was a CRC error
        /// </summary>
        public bool IsCRCError { get; }

        /// <summary>
        /// Retrieves a complete bootloder response out of a byte array
        /// </summary>
        /// <param name="buff">(important for reuse) contains received buffer, input</param>
        public static byte[] RetrieveBootloderStream(byte[] buff)
        {
            bool retval = false;
            // At least 600 bytes, and never fewer than the input, which no output outgrows.
            var streamStorage = new byte[Math.Max(600, buff.Length)];
            int counterBuff = 0;
            int counterStreamStorage = 0;
            var length = buff.Length;
            bool checkNext = false;


            // Stops at the first unescaped EOT that is not the first stored byte. Bytes after it
            // are ignored.
            while (length > 0 && retval == false)
            {
                length--;
                switch (buff[counterBuff])
                {
                    case SOH:
                        if (checkNext)
                        {
                            streamStorage[counterStreamStorage++] = buff[counterBuff];
                            checkNext = false;
                        }
                        else
                        {
                            // An unescaped SOH restarts collection and drops anything gathered
                            // before it.
                            counterStreamStorage = 0;
                            streamStorage[counterStreamStorage++] = buff[counterBuff];
                        }
                        break;
                    case EOT:
                        if (checkNext)
                        {
                            streamStorage[counterStreamStorage++] = buff[counterBuff];
                            checkNext = false;
                        }
                        else
                        {
                            streamStorage[counterStreamStorage++] = buff[counterBuff];
                            if (counterStreamStorage > 1)
                            {
                                retval = true;
                            }
                        }
                        break;
                    case DLE:
                        if (checkNext)
                        {
                            streamStorage[counterStreamStorage++] = buff[counterBuff];
                            checkNext = false;
                        }
                        else
                        {
                            // The DLE itself is dropped, and the next byte is stored as data
                            // whatever its value. For example, 01 10 10 05 04 yields 01 10 05 04.
                            checkNext = true;
                        }
                        break;
                    default:
                        streamStorage[counterStreamStorage++] = buff[counterBuff];
                        checkNext = false;
                        break;
                }
                counterBuff++;
            }

            // Without a closing EOT this returns whatever was collected. Empty input gives an
            // empty array.
            var outArray = new byte[counterStreamStorage];
            Array.Copy(streamStorage, 0, outArray, 0, counterStreamStorage);

            return outArray;
        }

        // CRC-CCITT lookup table (4 bit) 
        public static uint[] crc_table = new uint[]
            {0x0000, 0x1021, 0x2042, 0x3063, 0x4084, 0x50a5, 0x60c6, 0x70e7, 
 		    0x8108, 0x9129, 0xa14a, 0xb16b, 0xc18c, 0xd1ad, 0xe1ce, 0xf1ef };

        /// <summary>
        /// Calc CRC code
        /// </summary>
        /// <param name="data">Input as byte Array</param>
        /// <param name="len">Input Length</param>
        /// <returns>2 bytes CRC</returns>
        public byte[] CalculateCrc(byte[] data, uint len)
        {
            uint crcTemp;
            // Initial value 0 with no final XOR.
            uint lastcrc = 0x0000;

            int i = 0;

            // Runs over len bytes from index 0. A len beyond data.Length throws.
            while (len-- > 0)
            {
                // Each byte is processed high nibble first, then low nibble. The & 0x0f keeps only
                // the low nibble of data[i].
                crcTemp = (lastcrc >> 12) ^ (((uint)data[i] >> 4));
                // lastcrc is not masked inside the loop. Bits above 16 only move upward, so
                // masking once at the end gives the same 16 bits.
                lastcrc = crc_table[crcTemp & 0x0f] ^ (lastcrc << 4);

                crcTemp = (lastcrc >> 12) ^ (data[i]);

                lastcrc = crc_table[crcTemp & 0x0f] ^ (lastcrc << 4);

                i++;
            }

            // get only 2 bytes
            var outBytes = BitConverter.GetBytes(lastcrc & 0xFFFF);

            // Low byte first, in BitConverter order.
            return new byte[] { outBytes[0], outBytes[1] };
        }

        /// <summary>
        /// Calc CRC code
        /// </summary>
        /// <param name="data">Input as byte Array</param>
        /// <returns>2 bytes CRC</returns>
        private byte[] CalculateCrc16(byte[] data)
        {
            // Same algorithm as CalculateCrc, but it skips index 0, the SOH. A 5-byte input covers
            // bytes 1 to 4. An empty array gives 0.
            int arrayLength = data.Length-1;

            uint crcTemp;
            uint lastcrc = 0x0000;

            int i = 1; // ommit SHO

            while (arrayLength-- > 0)
            {
                crcTemp = (lastcrc >> 12) ^ (((uint)data[i] >> 4));
                lastcrc = crc_table[crcTemp & 0x0f] ^ (lastcrc << 4);

                crcTemp = (lastcrc >> 12) ^ (data[i]);

                lastcrc = crc_table[crcTemp & 0x0f] ^ (lastcrc << 4);

                i++;
            }

            // get only 2 bytes
            var outBytes = BitConverter.GetBytes(lastcrc & 0xFFFF);

            return new byte[] { outBytes[0], outBytes[1] };
        }

        /// <summary>
        /// Escapes control characters
        /// </summary>
        /// <param name="payload"></param>
        /// <returns></returns>
        private byte[] Escape(byte[] payload)
        {
            var outPayload = new List<byte>();

            var controlChars = EnumTools.GetByteList<BootloaderControlCharacter>();

            foreach (var item in payload)
            {
                if (controlChars.Contains(item))
                {
                    outPayload.Add(DLE);
                }
                outPayload.Add(item);
            }

            return outPayload.ToArray();
        }

        /// <summary>
        /// Unescapes control characters
        /// </summary>
        /// <param name="payload"></param>
        /// <returns></returns>
        private byte[] Unescape(byte[] payload)
        {
            var outPayload = new List<byte>();

            for (int i = 0; i < payload.Length; i++)
            {
                var byteValue = payload[i];

                // A DLE in the last position has nothing to pair with and is kept as is.
                if (byteValue != DLE || i + 1 >= payload.Length)
                {
                    outPayload.Add(byteValue);
                }
                else
                {
                    outPayload.Add(payload[i + 1]);
                    i++;
                }
            }

            return outPayload.ToArray();
        }

        /// <summary>
        /// Overriden, this instance as string
        /// </summary>
        /// <returns></returns>
        public new string ToString()
        {
            // Because this hides ToString rather than overriding it, calls through an object
            // reference still run object.ToString.
            return HPCConverterService.ByteArrayToString(this.Content);
        }

        /// <summary>
        /// Returns the frame attributes in a resolved and readable way
        /// </summary>
        public string PrettyPrint()
        {
            return "" + this.Command + "\t" + "\t" + this.GetPayloadAsString() + "\t" + HPCConverterService.ByteArrayToString(this.crc);
        }

        /// <summary>
        /// Gets Payload protocol as string
        /// </summary>
        /// <returns>Payload protocol as string</returns>
        public string GetPayloadAsString()
        {
            // On a frame rejected by the receive constructor, Payload is null and Unescape throws.
            return HPCConverterService.ByteArrayToString(this.Unescape(this.Payload));
        }

        /// <summary>
        /// Gets length of protocol
        /// </summary>
        /// <returns>Length of protocol</returns>
        public int GetLength()
        {
            return this.Content.Length;
        }
    }
}
#pragma warning restore CC0045
