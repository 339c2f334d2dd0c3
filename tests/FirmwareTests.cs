/*
 * Exercises firmware flashing against the shipped placeholder image and the demo unit. Two tests
 * read the image folder, once directly and through BootloaderImage, once through
 * BootloaderCommuniction's line count. One test records a missing reset reply before FlashProgramm
 * and checks the failure it leaves. One runs the bootloader challenge login over the demo link
 * through DemoUnit. The bootloader and the demo unit are shared instances, so each test
 * initializes or reopens them first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using LANVETEC.Common.Constant;
using LANVETEC.Communication.BootLoader;
using LANVETEC.Constant;
using LANVETEC.Service;
using LANVETEC.Service.Encryption;
using Xunit;

namespace LANVETEC.Tests
{
    /// <summary>
    /// The firmware images and the bootloader exchange of a flash, as the demo unit answers it.
    /// </summary>
    public class FirmwareTests
    {
        private static readonly string ImageFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Communication", "BootLoader", "Images");

        [Fact]
        public void ImageListHoldsTheHexFilesOfTheImageFolderByName()
        {
            // BootloaderImage.Images looks under the current directory, so it is pointed at the
            // base directory where ImageFolder lies.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            string[] files = Directory.GetFiles(ImageFolder, "*.hex").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray();

            Assert.Contains("HPC_Placeholder", files);
            Assert.Equal(files, BootloaderImage.Images.Select(i => i.Name));
        }

        [Fact]
        public void ShippedImageReadsAsSignatureAndFlashBlocks()
        {
            BootloaderCommuniction flash = BootloaderCommuniction.Instance;
            // The instance is shared across tests, so Initialize resets it before the stream is
            // set.
            flash.Initialize();
            using (flash.HexFilePtr = new FileStream(Path.Combine(ImageFolder, "HPC_Placeholder.hex"), FileMode.Open, FileAccess.Read))
            {
                flash.sr = new StreamReader(flash.HexFilePtr, Encoding.GetEncoding(1252), true);
                flash.GetTotalLines();
            }
            // 34 signature characters, then two 400-character blocks.
            Assert.Equal(2u, flash.HexTotalLines);
            Assert.Equal(-1, flash.ErrorCode);
        }

        [Fact]
        public async Task AFailedFlashKeepsTheCodeOfItsFailure()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            BootloaderCommuniction flash = BootloaderCommuniction.Instance;
            flash.Initialize();
            // The unit did not answer the reset request.
            flash.ProcessNoHPCResponse(ECPFrameService.GenerateWriteMessage(HPCConfigCode.BOOTLOAD_SYSTEM_RESET, new byte[] { 0x69, 0x96 }, 2000, 3));

            // The missing reply recorded above makes the flash fail; the test expects code 4 to be
            // kept and the state to be ERROR.
            await flash.FlashProgramm("HPC_Placeholder");

            Assert.Equal(4, flash.ErrorCode);
            Assert.Equal(BootloaderCommuniction.State.ERROR, flash.CurrentState);
        }

        [Fact]
        public async Task DemoUnitGrantsTheBootloaderLoginOnlyToTheAnswerOfItsKey()
        {
            DemoConnectionService demo = DemoConnectionService.Instance;
            await demo.RetrySocketOpen();

            byte[] challenge = (await Send(demo, BootloaderCommand.CHALLENGE_REQUEST, new byte[0])).Payload;
            Assert.Equal(8, challenge.Length);
            // Answers as the app does: the challenge encrypted with XXTEA under the settings key.
            await Send(demo, BootloaderCommand.WRITE_CHALLENGE_RESPONSE, XXTea.Encrypt(challenge, Constants.CRPasscode));
            Assert.Equal(new byte[] { 1 }, (await Send(demo, BootloaderCommand.AUTHENTICATION_STATUS, new byte[0])).Payload);

            // A wrong answer to the challenge is refused.
            await Send(demo, BootloaderCommand.WRITE_CHALLENGE_RESPONSE, XXTea.Encrypt(challenge, new byte[16]));
            // A later wrong answer withdraws the earlier pass, and the status falls back to 0.
            Assert.Equal(new byte[] { 0 }, (await Send(demo, BootloaderCommand.AUTHENTICATION_STATUS, new byte[0])).Payload);
        }

        /// <summary>
        /// Wraps the payload in a bootloader frame and exchanges it, then checks the reply's CRC
        /// and that it echoes the command before returning it.
        /// </summary>
        private static async Task<BootloaderFrameService> Send(DemoConnectionService demo, BootloaderCommand command, byte[] payload)
        {
            byte[] reply = await DemoUnit.Exchange(demo, new BootloaderFrameService(command, payload, 2000, 3).Content);
            BootloaderFrameService frame = new BootloaderFrameService(BootloaderFrameService.RetrieveBootloderStream(reply));
            Assert.False(frame.IsCRCError);
            Assert.Equal(command, frame.Command);
            return frame;
        }
    }
}
