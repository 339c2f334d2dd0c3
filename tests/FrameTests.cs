/*
 * Checks ECPFrameService round trips: frames made by the generators are parsed back from their
 * Content or ByteArray and compared on config code, direction flags, payload and CRC. A long write
 * is split over several frames, and the parsing constructor joins their concatenated bytes back
 * into one payload. Any corrupt, truncated or junk-tailed byte stream parses as an error message
 * instead. The bootloader test checks SOH/EOT framing and DLE escaping, then strips them with
 * RetrieveBootloderStream before parsing. The assembly attribute turns off parallel runs, so the
 * tests that share the demo singleton or set environment variables run one at a time.
 */
using System.Linq;
using System.Threading.Tasks;
using LANVETEC.Common.Constant;
using LANVETEC.Service;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANVETEC.Tests
{
    /// <summary>
    /// The unit's framed protocol and the bootloader frames.
    /// </summary>
    public class FrameTests
    {
        [Fact]
        public void RequestFrameParsesBackWithItsCodeAndCrc()
        {
            ECPFrameService request = ECPFrameService.GenerateRequestMessage(HPCConfigCode.SERIAL_NUM, 1000, 3);
            // Parsing the generator's own bytes shows it writes a CRC the parser accepts, since a
            // bad CRC would make IsErrorMessage true.
            ECPFrameService parsed = new ECPFrameService(request.Content);
            Assert.Equal(HPCConfigCode.SERIAL_NUM, parsed.ConfigCode);
            Assert.True(parsed.IsReadMessage());
            Assert.False(parsed.IsErrorMessage());

            // A payload added to a request is sent in a frame of the new length.
            request.AddPayload(new byte[] { 0x01, 0x90 });
            // ByteArray, not Content, is parsed here, so the check covers the bytes as serialized
            // after AddPayload grew the frame.
            Assert.Equal(new byte[] { 0x01, 0x90 }, new ECPFrameService(request.ByteArray()).GetPayload());

            // The largest length byte, 255, puts the CRC at index 256.
            byte[] wire = new byte[257];
            wire[0] = ECPFrameService.SYNC_SIGNAL;
            wire[ECPFrameService.LENGTH_INDEX] = 255;
            wire[ECPFrameService.FLAGS_INDEX] = (byte)Flag.RESPONSE;
            // The parse runs on a worker task with a five-second limit, so a parser that loops on
            // a maximal frame fails the test instead of hanging it.
            Task<ECPFrameService> parse = Task.Run(() => new ECPFrameService(wire));
            Assert.True(parse.Wait(5000));
            // GetCRC of the zero-CRC parse gives the checksum the frame needs; writing it into the
            // last byte lets the second parse succeed.
            wire[256] = parse.Result.GetCRC();
            Assert.False(new ECPFrameService(wire).IsErrorMessage());
            Assert.Equal(249, new ECPFrameService(wire).GetPayload().Length);
        }

        [Fact]
        public void LongPayloadIsSplitOverFramesAndJoinedOnReceipt()
        {
            byte[] payload = Enumerable.Range(0, 600).Select(i => (byte)i).ToArray();
            ECPFrameService write = ECPFrameService.GenerateWriteMessage(HPCConfigCode.SNAPSHOT, payload, 500, 1);
            byte[] wire = write.ByteArray();
            // Each frame adds eight bytes of framing, so the 600 bytes go as 248 + 248 + 104 and
            // the wire holds 256 + 256 + 112 = 624 bytes.
            Assert.Equal(256 + 256 + 112, wire.Length);

            ECPFrameService received = new ECPFrameService(wire);
            Assert.False(received.IsErrorMessage());
            Assert.True(received.IsWriteMessage());
            Assert.Equal(payload, received.GetPayload());
        }

        [Fact]
        public void CorruptedOrTruncatedFramesAreErrors()
        {
            byte[] wire = ECPFrameService.GenerateWriteMessage(HPCConfigCode.CFM_TON, new byte[] { 0x01, 0x90 }, 500, 1).Content;
            byte[] corrupted = (byte[])wire.Clone();
            // Flipping every bit of one byte inside the frame must make the CRC check fail.
            corrupted[7] ^= 0xFF;
            Assert.True(new ECPFrameService(corrupted).IsErrorMessage());

            // A 300-byte payload needs two frames (248 + 52), so the first 256 bytes alone are a
            // whole frame of an unfinished message.
            byte[] firstOfTwo = ECPFrameService.GenerateWriteMessage(HPCConfigCode.SNAPSHOT, new byte[300], 500, 1).ByteArray().Take(256).ToArray();
            Assert.True(new ECPFrameService(firstOfTwo).IsErrorMessage());

            // A continuation that is corrupt, cut short or only junk leaves the message incomplete.
            byte[] threeFrames = ECPFrameService.GenerateWriteMessage(HPCConfigCode.SNAPSHOT, new byte[600], 500, 1).ByteArray();
            // Byte 300 lies in the second of the three frames, which start at 0, 256 and 512.
            threeFrames[300] ^= 0xFF;
            Assert.True(new ECPFrameService(threeFrames).IsErrorMessage());
            byte[] twoFrames = ECPFrameService.GenerateWriteMessage(HPCConfigCode.SNAPSHOT, new byte[300], 500, 1).ByteArray();
            // The two frames total 256 + 60 = 316 bytes, so 300 cuts the continuation short.
            Assert.True(new ECPFrameService(twoFrames.Take(300).ToArray()).IsErrorMessage());
            Assert.True(new ECPFrameService(firstOfTwo.Concat(new byte[] { 0x00, 0x01, 0x02 }).ToArray()).IsErrorMessage());

            // Too short or without the sync byte.
            foreach (byte[] garbage in new[] { new byte[] { 0xFC, 0x06 }, wire.Skip(1).ToArray() })
            {
                ECPFrameService frame = new ECPFrameService(garbage);
                Assert.True(frame.IsErrorMessage());
                // An error frame still reports the whole input length from GetLength.
                Assert.Equal(garbage.Length, frame.GetLength());
            }
        }

        [Fact]
        public void BootloaderFrameEscapesControlBytesAndChecksItsCrc()
        {
            byte[] payload = { 0x01, 0x04, 0x10, 0x55 };
            BootloaderFrameService frame = new BootloaderFrameService(BootloaderCommand.PROGRAM_FLASH, payload, 5000, 3);
            // Dropping the first and last bytes leaves the escaped command, payload and CRC
            // between SOH and EOT.
            byte[] inner = frame.Content.Skip(1).Take(frame.Content.Length - 2).ToArray();
            Assert.Equal(BootloaderFrameService.SOH, frame.Content[0]);
            Assert.Equal(BootloaderFrameService.EOT, frame.Content.Last());
            // A DLE stands before each control byte of the command, payload and CRC.
            for (int i = 0; i < inner.Length; i++)
            {
                if (inner[i] == BootloaderFrameService.SOH || inner[i] == BootloaderFrameService.EOT)
                {
                    Assert.Equal(BootloaderFrameService.DLE, inner[i - 1]);
                }
            }

            BootloaderFrameService parsed = new BootloaderFrameService(BootloaderFrameService.RetrieveBootloderStream(frame.Content));
            Assert.False(parsed.IsCRCError);
            Assert.Equal(BootloaderCommand.PROGRAM_FLASH, parsed.Command);
            Assert.Equal(payload, parsed.Payload);
            // GetPayloadAsString renders bytes as hex text, so 0x55 gives "55".
            Assert.Equal("55", new BootloaderFrameService(BootloaderCommand.READ_CRC, new byte[] { 0x55 }, 2000, 3).GetPayloadAsString());

            byte[] corrupted = (byte[])frame.Content.Clone();
            // One flipped bit just ahead of the EOT must show as IsCRCError once the stream is
            // unescaped and parsed.
            corrupted[corrupted.Length - 4] ^= 0x20;
            Assert.True(new BootloaderFrameService(BootloaderFrameService.RetrieveBootloderStream(corrupted)).IsCRCError);
        }
    }
}
