/*
 * Drives a firmware update of an MCU by reading a .hex image from an Images folder under the
 * current directory and stepping a state machine through flag setting, reset, challenge-response
 * authentication, erase, signature, block-by-block flash programming, CRC check and jump to the
 * application. FlashProgramm loops on CurrentState and calls one sender per actionable state; each
 * sender moves to a waiting state and sends a frame through ConnectionHandler. The public Process*
 * methods, given a reply or a missed reply, move CurrentState on, and the loop picks up the new
 * state. The loop and the handlers share CurrentState, ErrorCode, the reader sr and HexCurrLineNo
 * on the single Instance.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.ComponentModel;
using System.IO;
using LANVETEC.Service;
using LANVETEC.ViewModel;
using LANVETEC.Common.Constant;
using LANVETEC.Constant;
using LANVETEC.Service.Encryption;

namespace LANVETEC.Communication.BootLoader
{
    /// <summary>
    /// The BootloaderCommuniction class is a Singleton utility class that is responsible for managing the programming of 
    /// the MCU Flash memory.
    /// </summary>
    class BootloaderCommuniction : INotifyPropertyChanged
    {
        #region Constants
        private const string TAG = "FirmwareUpdater";
        #endregion

        #region Private Fields
        private readonly bool ResetHexFilePtr = true;
        #endregion

        #region Properties
        /// <summary>
        /// -1 means no error recorded yet; handlers store specific codes, and FlashProgramm writes
        /// its generic 2457 only while the value is still -1, so the first specific code survives.
        /// </summary>
        public int ErrorCode { get; private set; } = -1;

        public string HexFilePath
        {
            get
            {
                // HexFile holds the path without extension, so the image name passed to
                // FlashProgramm must omit ".hex".
                return HexFile + ".hex";
            }
        }

        /// <summary>
        /// Number of characters read for the current block: 34 for the signature, 400 for each
        /// flash block.
        /// </summary>
        public int FlashLength;
        /// <summary>
        /// HexCurrLineNo counts flash blocks sent and becomes the block number in each
        /// PROGRAM_FLASH frame; HexTotalLines counts full 400-character blocks after the signature.
        /// </summary>
        public uint HexCurrLineNo, HexTotalLines;
        public string HexFile;

        public FileStream HexFilePtr;

        /// <summary>
        /// Wraps HexFilePtr; every read of the image goes through this reader, and disposing it
        /// also closes the file.
        /// </summary>
        public StreamReader sr;

        public State CurrentState { get; private set; }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Private Ctor
        private BootloaderCommuniction()
        {
        }
        #endregion

        /// <summary>
        /// One shared instance, so every update uses the same state, error code, counters and open
        /// file.
        /// </summary>
        public static BootloaderCommuniction Instance { get; } = new BootloaderCommuniction();

        public void Initialize()
        {
            // Resets what a previous update left behind so the next FlashProgramm starts from
            // APP_RUNNING with no error and block numbering restarting at 1.
            CurrentState = State.APP_RUNNING;
            ErrorCode = -1;
            HexCurrLineNo = 0;
            HexTotalLines = 0;
        }

        /// <summary>
        /// Counts whole 400-character blocks after the 34-character signature, matching the sizes
        /// SendSignature and SendFlashCommand read. For 34 + 1000 characters the reads give 400,
        /// 400 and 200, so HexTotalLines is 2; a shorter final block is not counted. It reads the
        /// reader to its end.
        /// </summary>
        public void GetTotalLines()
        {
            int Length;
            Char[] ReadBuffer = new Char[500];

            if (HexFilePtr == null)
            {
                // Error 1 means no image file is open.
                ErrorCode = 1;
                CurrentState = State.ERROR;
                return;
            }

            HexTotalLines = 0;

            if (!sr.EndOfStream)
            {
                sr.Read(ReadBuffer, 0, 34);
            }

            while (!sr.EndOfStream)
            {
                Length = sr.Read(ReadBuffer, 0, 400);

                if ((Length != 0) && (Length == 400))
                {
                    HexTotalLines++;
                }
            }
        }

        public async Task<bool> FlashProgramm(string ImageName)
        {
            try
            {
                string currentDir = Directory.GetCurrentDirectory();
                // Built with backslash separators; the image must sit in
                // Communication\BootLoader\Images below the working directory.
                HexFile = currentDir + "\\Communication\\BootLoader\\Images\\" + ImageName;

                HexFilePtr = new FileStream(HexFilePath, FileMode.Open, FileAccess.Read);

                // Read in code page 1252, the same that GetNextHexRecord maps each char back with, so
                // the flashed bytes are the file's bytes whatever the system's encoding.
                sr = new StreamReader(HexFilePtr, Encoding.GetEncoding(1252), true);

                // Runs before the loop, so the reader is already at its end when SendSignature
                // later rewinds the file stream.
                GetTotalLines();
                // The loop only leaves through SUCCESSFUL or an exception. Waiting states do
                // nothing, so it keeps spinning until a Process* handler, running outside this
                // loop, changes CurrentState.
                while (CurrentState != State.SUCCESSFUL)
                {
                    switch (CurrentState)
                    {
                        case State.APP_RUNNING:
                            SetBootLoadFlag();
                            break;
                        case State.BOOTLOADER_RUNNING:
                            Authenticate();
                            break;
                        case State.AUTHENTICATED:
                            EraseFlash();
                            break;
                        case State.ERASING_FINISHED:
                            SendSignature();
                            break;
                        case State.FLASHING:
                            SendFlashCommand(sr);
                            break;
                        case State.FLASHING_FINISHED:
                            RequestValidateCRCOfProgram();
                            break;
                        case State.VALIDATING_FINISHED:
                            JumpToApplication();
                            break;
                        // Waiting states: a frame is outstanding and its reply or timeout handler
                        // will change the state.
                        case State.APP_FLAG_SET_SENT:
                        case State.APP_FLAG_SET:
                        case State.BOOTLOADER_RESET_REQUESTED:
                        case State.REBOOTING:
                        case State.CHALLENGE_REQUESTED:
                        case State.CHALLENGE_SENT:
                        case State.ERASING:
                        case State.FLASHING_WAIT:
                        case State.VALIDATING:
                        case State.REBOOT_REQUEST_SENT:
                        case State.SUCCESSFUL:
                            break;
                        // Reached by ERROR and by INPROGRESS and AUTHENICATION_REQUEST_SENT, which
                        // nothing here handles; throwing jumps to the catch below, which ends the
                        // update.
                        default:
                            CurrentState = State.ERROR;
                            if (ErrorCode == -1)
                            {
                                ErrorCode = 2457;
                            }
                            throw new Exception("Unknwon error");
                    }
                }
                sr.Dispose();

            }
            catch (Exception)
            {
                // A code a handler recorded is kept, as in the default branch above.
                if (ErrorCode == -1)
                {
                    ErrorCode = 2457;
                }
                CurrentState = State.ERROR;
                // The reader closes the image file too.
                sr?.Dispose();
            }

            // Returns true on both success and failure; callers must read CurrentState and
            // ErrorCode for the outcome.
            return true;
        }

        private void SetBootLoadFlag()
        {
            // Asks the HPC over ECP to set the bootload flag; its reply or timeout arrives in
            // ProcessHPCResponse or ProcessNoHPCResponse.
            var requestFrame = new ECPFrameService(Address.SCT, Address.HPC, HPCConfigCode.BOOTLOAD_FLAG_SET,
                                                new Flag[] { Flag.WRITE }, new byte[] { 0xA5, 0xB6 }, 2000, 3);

            ConnectionHandler.Instance.SendMessage(requestFrame);

            // Leaving APP_RUNNING stops the loop from sending the flag request again while the
            // reply is awaited.
            CurrentState = State.APP_FLAG_SET_SENT;
        }

        private void RequestBootloaderVersion()
        {
            // Its reply is handled by InterpretBootloaderVersionResponse, and a missed reply gives
            // error 5 and an on-screen message.
            var requestFrame = new BootloaderFrameService(BootloaderCommand.READ_VERSION,
                                                          new byte[] { }, 2000, 3);
            SendCommand(requestFrame);
        }

        private void EraseFlash()
        {
            // Set before sending, so a reply handled during SendMessage that sets ERASING_FINISHED
            // is not overwritten afterward.
            CurrentState = State.ERASING;
            var requestFrame = new BootloaderFrameService(BootloaderCommand.ERASE_FLASH,
                                                          new byte[] { }, 5000, 3);
            SendCommand(requestFrame);
        }

        private void RequestValidateCRCOfProgram()
        {
            CurrentState = State.VALIDATING;
            var requestFrame = new BootloaderFrameService(BootloaderCommand.READ_CRC,
                                                          new byte[] { }, 2000, 3);
            SendCommand(requestFrame);
        }

        private void JumpToApplication()
        {
            var requestFrame = new BootloaderFrameService(BootloaderCommand.JUMP_TO_APPLICATION,
                                                          new byte[] { }, 1000, 1);
            SendCommand(requestFrame);
            CurrentState = State.REBOOT_REQUEST_SENT;
        }

        private void Authenticate()
        {
            var requestFrame = new BootloaderFrameService(BootloaderCommand.CHALLENGE_REQUEST,
                                                          new byte[] { }, 2000, 3);
            SendCommand(requestFrame);
            CurrentState = State.CHALLENGE_REQUESTED;
        }

        private void SendSignature()
        {
            // ResetHexFilePtr is always true, so this seek of the file stream to its start always
            // runs; error 2 means there is no file stream.
            if (ResetHexFilePtr && !ResetHexFilePointer())
            {
                ErrorCode = 2;
                CurrentState = State.ERROR;
                return;
            }

            FlashLength = 34;
            // The first 34 characters of the image are sent as the signature; an empty read means
            // the image is empty and gives error 3.
            var frameObj = GetNextHexRecord(FlashLength);

            if (frameObj.Length == 0)
            {
                ErrorCode = 3;
                CurrentState = State.ERROR;
                return;
            }

            CurrentState = State.FLASHING_WAIT;
            SendCommand(new BootloaderFrameService(BootloaderCommand.SIGNATURE, frameObj, 4000, 3));
        }

        private void SendFlashCommand(StreamReader sr)
        {
            FlashLength = 400;

            // Reads the next 400 characters; the last block may be shorter, and an empty result
            // means the image is fully sent.
            var frameObj = GetNextHexRecord(FlashLength);

            if (frameObj.Length == 0)
            {
                CurrentState = State.FLASHING_FINISHED;
                return;
            }

            var Arraydata = new byte[frameObj.Length + 2];
            // Incremented before use, so blocks are numbered from 1.
            HexCurrLineNo++;
            // The block number goes first, low byte then high byte: block 300 (0x012C) is sent as
            // 0x2C, 0x01. Only the low 16 bits are sent.
            Arraydata[0] = (byte)(HexCurrLineNo & 0xFF);
            Arraydata[1] = (byte)(HexCurrLineNo >> 8);
            Array.Copy(frameObj, 0, Arraydata, 2, frameObj.Length);

            CurrentState = State.FLASHING_WAIT;
            SendCommand(new BootloaderFrameService(BootloaderCommand.PROGRAM_FLASH, Arraydata, 5000, 3));
        }

        private void SendCommand(BootloaderFrameService frame)
        {
            try
            {
                // Any exception from sending is dropped, so CurrentState stays at whatever the
                // caller set, usually a waiting state.
                ConnectionHandler.Instance.SendMessage(frame);
            }
            catch (Exception)
            {
            }
        }

        #region Command response interpreters
        public void ProcessHPCResponse(ECPFrameService response)
        {
            var command = response.ConfigCode;
            switch (command)
            {
                case HPCConfigCode.BOOTLOAD_FLAG_SET:
                    // The flag was accepted, so the HPC is asked to reset into the bootloader with
                    // a system reset frame.
                    CurrentState = State.APP_FLAG_SET;
                    var requestFrame = new ECPFrameService(Address.SCT, Address.HPC, HPCConfigCode.BOOTLOAD_SYSTEM_RESET,
                                                          new Flag[] { Flag.WRITE }, new byte[] { 0x69, 0x96 }, 2000, 3);
                    ConnectionHandler.Instance.SendMessage(requestFrame);
                    break;
                case HPCConfigCode.BOOTLOAD_SYSTEM_RESET:
                    CurrentState = State.REBOOTING;
                    // Blocks the calling thread for a second to let the unit reboot before the
                    // loop starts authentication.
                    Task.Delay(1000).Wait();
                    CurrentState = State.BOOTLOADER_RUNNING;
                    break;
                default:
                    ErrorCode = 2457;
                    CurrentState = State.ERROR;
                    break;
            }
        }

        public void ProcessNoHPCResponse(ECPFrameService response)
        {
            var command = response.ConfigCode;
            switch (command)
            {
                case HPCConfigCode.BOOTLOAD_FLAG_SET:
                    // With no reply to the flag request, the unit is treated as already in its
                    // bootloader and the reset step is skipped.
                    CurrentState = State.BOOTLOADER_RUNNING;
                    break;
                case HPCConfigCode.BOOTLOAD_SYSTEM_RESET:
                    ErrorCode = 4;
                    CurrentState = State.ERROR;
                    break;
                default:
                    ErrorCode = 2457;
                    CurrentState = State.ERROR;
                    break;
            }
        }

        /// <summary>
        /// Dispatches each bootloader reply by command; a command not listed gives the generic
        /// error 2457.
        /// </summary>
        public void ProcessBootloaderResponse(BootloaderFrameService frame)
        {
            switch (frame.Command)
            {
                case BootloaderCommand.READ_VERSION:
                    InterpretBootloaderVersionResponse(frame);
                    break;
                case BootloaderCommand.ERASE_FLASH:
                    InterpretEraseResponse(frame);
                    break;
                case BootloaderCommand.SIGNATURE:
                    InterpretSignatureResponse(frame);
                    break;
                case BootloaderCommand.PROGRAM_FLASH:
                    InterpretFlashResponse(frame);
                    break;
                case BootloaderCommand.READ_CRC:
                    InterpretCRCResponse(frame);
                    break;
                case BootloaderCommand.AUTHENTICATION_STATUS:
                    InterpretAuthenticationStatus(frame);
                    break;
                case BootloaderCommand.JUMP_TO_APPLICATION:
                    InterpretJumpToApplicationResponse(frame);
                    break;
                case BootloaderCommand.CHALLENGE_REQUEST:
                    InterpretChallengeRequest(frame);
                    break;
                case BootloaderCommand.WRITE_CHALLENGE_RESPONSE:
                    InterpretWriteChallengeResponse(frame);
                    break;
                default:
                    ErrorCode = 2457;
                    CurrentState = State.ERROR;
                    break;
            }
        }

        /// <summary>
        /// Each missed reply sets its own error code, 5 to 12, except the jump command, where
        /// silence is expected.
        /// </summary>
        public void ProcessBootloaderNoResponse(BootloaderFrameService frame)
        {
            switch (frame.Command)
            {
                case BootloaderCommand.READ_VERSION:
                    ErrorCode = 5;
                    CurrentState = State.ERROR;
                    View.ReusableComponents.ErrorStrip.Show("No response from unit. Please contact customer service.", 5000);
                    break;
                case BootloaderCommand.ERASE_FLASH:
                    ErrorCode = 6;
                    CurrentState = State.ERROR;
                    break;
                case BootloaderCommand.SIGNATURE:
                    ErrorCode = 7;
                    CurrentState = State.ERROR;
                    break;
                case BootloaderCommand.PROGRAM_FLASH:
                    ErrorCode = 8;
                    CurrentState = State.ERROR;
                    break;
                case BootloaderCommand.READ_CRC:
                    ErrorCode = 9;
                    CurrentState = State.ERROR;
                    break;
                case BootloaderCommand.AUTHENTICATION_STATUS:
                    ErrorCode = 10;
                    CurrentState = State.ERROR;
                    break;
                case BootloaderCommand.JUMP_TO_APPLICATION:
                    // A missed reply to the jump is handled like a reply: wait one second, then
                    // SUCCESSFUL.
                    CurrentState = State.REBOOTING;
                    Task.Delay(1000).Wait();
                    CurrentState = State.SUCCESSFUL;
                    break;
                case BootloaderCommand.CHALLENGE_REQUEST:
                    ErrorCode = 11;
                    CurrentState = State.ERROR;
                    break;
                case BootloaderCommand.WRITE_CHALLENGE_RESPONSE:
                    ErrorCode = 12;
                    CurrentState = State.ERROR;
                    break;
                default:
                    ErrorCode = 2457;
                    CurrentState = State.ERROR;
                    break;
            }
        }

        private void InterpretChallengeRequest(BootloaderFrameService frame)
        {
            // The challenge bytes from the unit are encrypted with XXTea under
            // Constants.CRPasscode, and the result is written back as the challenge response.
            var response = XXTea.Encrypt(frame.Payload, Constants.CRPasscode);
            SendCommand(new BootloaderFrameService(BootloaderCommand.WRITE_CHALLENGE_RESPONSE, response, 2000, 3));
            CurrentState = State.CHALLENGE_SENT;
        }

        private void InterpretWriteChallengeResponse(BootloaderFrameService frame)
        {
            // An acknowledged challenge response leads to a query for the authentication result;
            // the reply payload is not examined.
            SendCommand(new BootloaderFrameService(BootloaderCommand.AUTHENTICATION_STATUS, new byte[] { }, 2000, 3));
        }

        private void InterpretAuthenticationStatus(BootloaderFrameService frame)
        {
            // The first payload byte decides: nonzero means authenticated; zero gives error 13.
            if (BitConverter.ToBoolean(frame.Payload, 0))
            {
                CurrentState = State.AUTHENTICATED;
            }
            else
            {
                ErrorCode = 13;
                CurrentState = State.ERROR;

            }
            // Runs on both success and failure.
            ConnectionHandler.Instance.SetBootLoaderState();
        }

        private void InterpretJumpToApplicationResponse(BootloaderFrameService frame)
        {
            CurrentState = State.REBOOTING;
            Task.Delay(1000).Wait();
             CurrentState = State.SUCCESSFUL;
        }

        private void InterpretBootloaderVersionResponse(BootloaderFrameService frame)
        {
            // Reads the bootloader and application version bytes from the first two payload bytes.
            string BLVersion = string.Format("%02X", frame.Payload[0]);
            string appVersion = string.Format("%02X", frame.Payload[1]);
            ConnectionHandler.Instance.SetBootLoaderState();
        }

        private void InterpretEraseResponse(BootloaderFrameService frame)
        {
            // Any erase reply counts as done; its payload is not checked.
            CurrentState = State.ERASING_FINISHED;
        }

        /// <summary>
        /// Reads up to BuffLen characters one at a time and turns them back into bytes with code
        /// page 1252, so each character gives one byte. If the reader is already at its end, an
        /// empty array is returned; SendFlashCommand reads that as the end of the image and
        /// SendSignature as an error. A short read returns what was gathered, such as the last 200
        /// characters of an image.
        /// </summary>
        private byte[] GetNextHexRecord(int BuffLen)
        {
            byte[] ReadBuff = new byte[0];

            string strBuff = "";
            Char[] C = new Char[1];


            if (sr.EndOfStream == false)
            {
                for (int i = 0; i < BuffLen; i++)
                {
                    if (sr.Read(C, 0, 1) != 0)
                    {
                        strBuff += C[0].ToString();
                    }
                    else
                    {
                        return Encoding.GetEncoding(1252).GetBytes(strBuff);
                    }
                }
                return Encoding.GetEncoding(1252).GetBytes(strBuff);
            }

            return ReadBuff;
        }

        /// <summary>
        /// Seeks the underlying file stream to its start; returns false only when no file is open.
        /// </summary>
        bool ResetHexFilePointer()
        {
            if (HexFilePtr == null)
            {
                return false;
            }
            HexFilePtr.Seek(0, System.IO.SeekOrigin.Begin);
            return true;
        }

        private void InterpretSignatureResponse(BootloaderFrameService frame)
        {
            // Any signature reply starts flashing; its payload is not checked.
            CurrentState = State.FLASHING;
        }

        private void InterpretFlashResponse(BootloaderFrameService frame)
        {
            // Only a reply awaited in FLASHING_WAIT advances the state, so a late or repeated
            // reply cannot move the update out of FLASHING_FINISHED or ERROR.
            if (CurrentState == State.FLASHING_WAIT)
            {
                CurrentState = State.FLASHING;
            }
        }

        private void InterpretCRCResponse(BootloaderFrameService frame)
        {
            // A first payload byte of 1 means the unit accepted the program CRC; any other value
            // gives error 14.
            if (frame.Payload[0] == 1)
            {
                CurrentState = State.VALIDATING_FINISHED;
            }
            else
            {
                ErrorCode = 14;
                CurrentState = State.ERROR;
            }
        }
        #endregion

        /// <summary>
        /// Raise the event notification that a property has changed
        /// </summary>
        /// <param name="name"></param>
        protected void RaisePropertyChanged(string name)
        {
            // take a copy to prevent thread issues
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// FlashProgramm has no case for INPROGRESS, AUTHENICATION_REQUEST_SENT or ERROR, so
        /// reaching any of them while its loop runs ends the update with an exception.
        /// </summary>
        public enum State
        {
            APP_RUNNING,
            INPROGRESS,
            APP_FLAG_SET_SENT,
            APP_FLAG_SET,
            BOOTLOADER_RESET_REQUESTED,
            REBOOTING,
            BOOTLOADER_RUNNING,
            CHALLENGE_REQUESTED,
            CHALLENGE_SENT,
            AUTHENICATION_REQUEST_SENT,
            AUTHENTICATED,
            ERASING,
            ERASING_FINISHED,
            FLASHING,
            FLASHING_WAIT,
            FLASHING_FINISHED,
            VALIDATING,
            VALIDATING_FINISHED,
            REBOOT_REQUEST_SENT,
            ERROR,
            SUCCESSFUL
        }
    }
}
