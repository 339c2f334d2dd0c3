/*
 * Answers protocol frames in place of a socket connection. Raw frames given to Write are parsed as
 * ECP or bootloader frames and answered from in-memory state, and the answer is staged in
 * OutputBuffer, where DataAvailable and ReadSocket hand it back. Many written settings are stored
 * and returned by later reads. Temperatures, relay flags, the operation mode and one active fault
 * bit drift at random, on a 30-second timer and on some reads. Open seeds a one-second simulated
 * clock, so it comes first. ECP requests and the drift callbacks share thisLock, and a semaphore
 * lets only one answer be staged at a time.
 */
namespace LANVETEC.Service {
    using LANVETEC.Common.Constant;
    using LANVETEC.Interface;
    using LANVETEC.Model;
    using LANVETEC.Service.Encryption;
    using LANVETEC.View.Popups;
    using LANVETEC.ViewModel;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using static LANVETEC.Common.Constant.DemoConnectionConstants;
    /// <summary>
    /// Service layer of the demo connection service
    /// </summary>
    class DemoConnectionService : DemoConnectionConstants, ISocketConnectionInterface
    {
        /// <summary>
        /// Fires NormalUpdateValuesCallback 30 s after construction and then every 30 s. It is
        /// disposed, not paused, once the callback reports false, so the periodic drift does not
        /// come back for this instance.
        /// </summary>
        private readonly System.Threading.Timer NormalUpdateTimer;
        private System.Threading.Timer TestModeUpdateTimer;
        private System.Threading.Timer TestmodeDurationTimer;
        /// <summary>
        /// Replaced on each TEST_MODE_SW write of true. Its Elapsed handler disposes it and shows
        /// the end-of-test message on the UI thread.
        /// </summary>
        private System.Timers.Timer TestModeTimer;
        private const string TAG = "DemoConnectionService: ";
        /// <summary>
        /// date and time form the simulated device clock. Open seeds both from the local clock, a
        /// one-second timer adds a second to each, and SYS_DATE and SYS_TIME writes overwrite them
        /// separately, so a written date keeps ticking from the written value.
        /// </summary>
        private DateTime date;
        private TimeSpan time;
        /// <summary>
        /// Relay states reported by the RELAY_ reads, BUNCH_FAST_MONITOR and STC_IO. UpdateValues
        /// flips each of Eh1 to Cs2 with about a one-in-three chance per step and derives Rv from
        /// the operation mode.
        /// </summary>
        private bool Eh1;
        private bool Eh2;
        private bool Lp;
        private bool Hrp;
        private bool Rv;
        private bool Cs1;
        private bool Cs2;
        /// <summary>
        /// Current mode record. Its ID goes into the fast monitor block, TB_BLOCK and the
        /// snapshots, and its G and O flags decide BlowerRPM and Rv. UpdateValues replaces it on
        /// its first step and on every third step after that.
        /// </summary>
        private OperationMode operationMode;
        /// <summary>
        /// Countdown timers: UpdateAllTimer lowers each by one per call and stops at zero. Nothing
        /// else in this class assigns timerCSX through timerLLWP, so those start at zero and stay
        /// there. timerTESTMODE instead counts up while testMode is set.
        /// </summary>
        private int timerCSX;
        private int timerCSX2Y;
        private int timerLWT;
        private int timerEWT;
        private int timerASC;
        private int timerLPS_FLT;
        private int timerFZE_TRIP;
        private int timerHRP;
        private int timerLLWP;
        private int timerTESTMODE;
        /// <summary>
        /// Counts UpdateValues steps. The values 0, 3, 6 and so on trigger a new mode and a new
        /// fault.
        /// </summary>
        private int iteration;
        /// <summary>
        /// Set by TEST_MODE_SW writes. While it is true, the 30-second callback skips UpdateValues,
        /// so values drift only through reads that call UpdateValues, and timerTESTMODE counts up
        /// on each fast monitor read.
        /// </summary>
        private bool testMode;
        /// <summary>
        /// Set by BOOTLOAD_FLAG_SET writes and reported by that code's reads as 01 or 00.
        /// </summary>
        private bool bootloaderFlag;
        private bool bootloaderMode;
        /// <summary>
        /// Result of the last CHALLENGERESPONSE write. It is true when the decrypted payload equals
        /// CHALLENGE byte for byte, and CRPASS reads report it.
        /// </summary>
        private bool crpass;
        private static DemoConnectionService instance;
        /// <summary>
        /// Seven fault bytes reported by FAULTS_ACTIVE and by bytes 23 to 29 of BUNCH_FAST_MONITOR.
        /// They are all zero until the first UpdateValues step, which assigns a fresh array with a
        /// single bit set.
        /// </summary>
        public byte[] activeFaults = new byte[7];
        /// <summary>
        /// Taken by the ECP request path and the drift callbacks. The bootloader path, the clock
        /// tick and ReadSocket do not take it.
        /// </summary>
        private readonly object thisLock = new object();
        /// <summary>
        /// WriteAnswer holds it from staging an answer until that answer is consumed, so a second
        /// Write waits before replacing OutputBuffer. Close takes it and gives it back.
        /// </summary>
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Eight simulated temperatures. GenerateRandomNumber(120, -16) computes 120 − 136 × r for
        /// r in [0, 1) and truncates toward zero, so each starts between -15 and 120. For example,
        /// r = 0.5 gives 52.
        /// </summary>
        private int dat = GenerateRandomNumber(120, -16);
        private int rat = GenerateRandomNumber(120, -16);
        private int fze = GenerateRandomNumber(120, -16);
        private int fzc = GenerateRandomNumber(120, -16);
        private int ewt = GenerateRandomNumber(120, -16);
        private int lwt = GenerateRandomNumber(120, -16);
        private int drt = GenerateRandomNumber(120, -16);
        private int dwt = GenerateRandomNumber(120, -16);
        
        /// <summary>
        /// Starts between 100 and 299. It counts down once per fast monitor read and is cut to 10
        /// on the first tick after test mode begins.
        /// </summary>
        private int timerRANDOMS_START = GenerateRandomNumber(100, 300);
        /// <summary>
        /// timerFZC_TRIP and timerFACTORY_MODE start at 600 and 300 and count down by one per fast
        /// monitor read, so their values track how many times the client has polled, not elapsed
        /// time.
        /// </summary>
        private int timerFZC_TRIP = 600;
        private int timerFACTORY_MODE = 300;
        private DateTime timeLastUpdated = DateTime.MinValue;
        public DemoConnectionService()
        {
            // The first delay and the period are both 30,000 ms, so nothing drifts on this timer
            // during the first 30 seconds.
            NormalUpdateTimer = new Timer(
                 NormalUpdateValuesCallback,
                 null,
                 30000,
                 30000);
            // Starts in the mode stored under key 0, so fast monitor reads before the first
            // UpdateValues step report that mode's ID and flags.
            OperationModeData.Instance.OperationModes.TryGetValue(0, out this.operationMode);
        }
        public static DemoConnectionService Instance
        {
            // Creates the service on the first read and returns that same object afterwards.
            // Because the constructor starts the 30-second timer, the first access to Instance
            // also starts the periodic drift.
            get
            {
                if (instance == null)
                {
                    instance = new DemoConnectionService();
                }
                return instance;
            }
            private set
            {
                instance = value;
            }
        }
        /// <summary>
        /// Open sets ConnectionStatus and RetrySocketOpen and ResetDate read it. Nothing in this
        /// class sets it back to false, and Close leaves it unchanged.
        /// </summary>
        public bool ConnectionStatus { get; set; }
        /// <summary>
        /// WRITE_CHALLENGE_RESPONSE sets it and AUTHENTICATION_STATUS reports it as 1 or 0.
        /// </summary>
        public bool BootloaderAuthStatus { get; set; }
        public bool IsSocketConnectionfailed { get; set; }
        /// <summary>
        /// One Random shared by all instances. GenerateRandomNumber and RandInt draw from it,
        /// including the instance field initializers that seed the temperatures and the random
        /// start timer.
        /// </summary>
        private static readonly Random RandomInstance = new Random();
        /// <summary>
        /// The reader's position in OutputBuffer. WriteAnswer sets it to 0 when it stages an answer
        /// and Close sets it to the buffer length, and DataAvailable compares the two.
        /// </summary>
        private int BytesRead;
        /// <summary>
        /// Connects at once. After a one-millisecond yield it marks the connection open, seeds the
        /// simulated clock and sets the serial and model numbers that SERIAL_NUM and MODEL_NUM
        /// reads return until a write changes them. It always returns true.
        /// </summary>
        public async Task<bool> Open()
        {
            await Task.Delay(1);
            ConnectionStatus = true;
            date = DateTime.Now;

            // Every Open call starts another one-second timer of this kind. ResetDateElapsed adds
            // one second per tick to the clock fields.
            System.Timers.Timer resetDate = new System.Timers.Timer
            {
                Interval = 1000,
                Enabled = true
            };

            resetDate.Elapsed += ResetDateElapsed;
            // time keeps only the time of day taken from date. The two advance together but are
            // stored, read and written separately.
            time = new TimeSpan(date.Hour, date.Minute, date.Second);
            SerialNum = "2940-040-000001-7735059881";
            ModelNum = "SM036-1VTC-FRTADC-CMGXXXXXD7HXXX4XXXXSBA";
            return true;
        }
        /// <summary>
        /// Runs on a thread-pool thread for each tick, without thisLock. It adds one second to both
        /// fields; past midnight, date rolls to the next day while the TimeSpan grows beyond 24
        /// hours.
        /// </summary>
        private void ResetDateElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            date = date.AddSeconds(1);
            time = time.Add(new TimeSpan(0, 0, 1));
        }
        /// <summary>
        /// Re-reads the local clock into date and time and reports ConnectionStatus, discarding any
        /// date or time a client has written.
        /// </summary>
        private bool ResetDate()
        {
            date = DateTime.Now;
            time = new TimeSpan(date.Hour, date.Minute, date.Second);
            return ConnectionStatus;
        }
        /// <summary>
        /// Calls Open up to ten times while ConnectionStatus is false. Open returns true and sets
        /// ConnectionStatus, so a closed connection opens on the first try and an open one makes no
        /// call at all.
        /// </summary>
        public async Task<bool> RetrySocketOpen()
        {
            int RetryCount = 0;
            while (ConnectionStatus == false && RetryCount < 10)
            {
                RetryCount++;
                var result = await this.Open();
                if (result)
                {
                    break;
                }
            }
            return ConnectionStatus;
        }
        /// <summary>
        /// Stages nothing and always returns true. Answers are staged by Write and collected
        /// through DataAvailable and ReadSocket.
        /// </summary>
        public async Task<bool> Read()
        {
            await Task.Delay(1);
            return true;
        }
        /// <summary>
        /// Handles the frame synchronously through SendMessage, then stages any answer with
        /// WriteAnswer without awaiting it. The result is true even when the frame was dropped or
        /// had no answer, so a caller learns of an answer only through DataAvailable.
        /// </summary>
        public async Task<bool> Write(byte[] content)
        {
            await Task.Delay(1);
            byte[] answer = SendMessage(content);
            if (answer != null)
            {
                WriteAnswer(answer);
            }
            return true;
        }

        /// <summary>
        /// The answer waiting to be read. WriteAnswer replaces it and ReadSocket empties it, and
        /// DataAvailable compares its length with BytesRead to decide whether anything is pending.
        /// </summary>
        byte[] OutputBuffer = new byte[0];
        /// <summary>
        /// Holds the semaphore from staging until the answer is consumed, polling every
        /// millisecond. ReadSocket swaps in an empty array, which makes the condition 0 &lt; 0
        /// false, and Close sets BytesRead to the length; either one ends the loop and frees the
        /// semaphore for the next answer. An empty answer frees it at once.
        /// </summary>
        private async void WriteAnswer(byte[] answer)
        {
            // A second Write's answer waits here until the first has been consumed, so a staged
            // answer is not overwritten before it is read.
            await semaphore.WaitAsync();
            OutputBuffer = answer;
            BytesRead = 0;

            while (BytesRead < this.OutputBuffer.Length)
            {
                await Task.Delay(1);
            }
            semaphore.Release();
        }
        private void NormalUpdateValuesCallback(object obj)
        {
            bool result;
            // The drift takes the request lock, so no request reads a field it is changing.
            lock (thisLock)
            {
                result = NormalUpdateValues();
            }
            // A false result disposes the 30-second timer for good. That happens when
            // HPCDataTransfer.MonitorTimer is false at a tick, including through UpdateValues,
            // which returns the same flag.
            if (!result)
            {
                NormalUpdateTimer.Dispose();
            }
        }
        private bool NormalUpdateValues()
        {
            // Fetches the HPCDataTransfer view model from the service locator when the static
            // Instance is unset, because both this check and UpdateValues read MonitorTimer from
            // it.
            if (HPCDataTransfer.Instance == null)
            {
                HPCDataTransfer.Instance = CommonServiceLocator.ServiceLocator.Current.GetInstance<ViewModel.HPCDataTransfer>();
            }
            // Short-circuit order matters. With MonitorTimer false, nothing drifts and the timer
            // stops. With testMode true, UpdateValues is skipped but the timer stays alive.
            // Otherwise the values drift and UpdateValues' own MonitorTimer check decides whether
            // the timer continues.
            return (HPCDataTransfer.Instance.MonitorTimer && (testMode || UpdateValues()));
        }

        /// <summary>
        /// Draws r from [0, 1), returns min + r × (max − min) and truncates toward zero, so max
        /// itself is never returned: (0, 10) gives 0 to 9. It also works with min above max, as in
        /// the temperature calls, where (120, -16) gives -15 to 120.
        /// </summary>
        private static int GenerateRandomNumber(int min, int max)
        {
            return (int)((RandomInstance.NextDouble() * (max - min)) + min);
        }
        /// <summary>
        /// Entry point for raw frames. It returns the answer bytes, or null for empty input, an
        /// unknown first byte, a frame that throws while being parsed or handled, or a request that
        /// has no answer.
        /// </summary>
        public byte[] SendMessage(byte[] content)
        {
            if (content == null || content.Length == 0)
            {
                return null;
            }
            // A leading sync byte (252) selects the ECP frame path and 1 the bootloader path. Any
            // other first byte gets no answer.
            if (content[0] == ECPFrameService.SYNC_SIGNAL)
            {
                try
                {
                    // Parsing happens in the ECPFrameService constructor. Anything it or the
                    // handler throws is caught below and becomes a null answer.
                    ECPFrameService message = new ECPFrameService(content);
                    ECPFrameService response = SendMessage(message);
                    if (response != null)
                    {
                        return response.Content;
                    }
                }
                catch (Exception)
                {
                }
            }
            else if (content[0] == BootloaderFrameService.SOH)
            {
                try
                {
                    // The raw bytes pass through RetrieveBootloderStream before the bootloader
                    // frame is built from them.
                    BootloaderFrameService message = new BootloaderFrameService(BootloaderFrameService.RetrieveBootloderStream(content));
                    BootloaderFrameService response = this.SendMessage(message);
                    if (response != null)
                    {
                        return response.Content;
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a reply from HPC to SCT with only the RESPONSE flag. This overload turns a hex
        /// string into the payload through HexStringToByteArray, and the next one uses the byte
        /// array as given. All four frame builders pass the same trailing 1 and 3.
        /// </summary>
        private ECPFrameService GenerateResponseMessage(HPCConfigCode configCode, string value)
        {
            byte[] data = HPCConverterService.HexStringToByteArray(value);
            return new ECPFrameService(Address.HPC, Address.SCT, configCode, new Flag[] { Flag.RESPONSE }, data, 1, 3);
        }
        private ECPFrameService GenerateResponseMessage(HPCConfigCode configCode, byte[] value)
        {
            return new ECPFrameService(Address.HPC, Address.SCT, configCode, new Flag[] { Flag.RESPONSE }, value, 1, 3);
        }
        /// <summary>
        /// Write acknowledgement carrying both the WRITE and RESPONSE flags. Every call in this
        /// class passes it an empty payload.
        /// </summary>
        private ECPFrameService GenerateWriteResponseMessage(HPCConfigCode configCode, byte[] value)
        {
            return new ECPFrameService(Address.HPC, Address.SCT, configCode, new Flag[] { Flag.WRITE, Flag.RESPONSE }, value, 1, 3);
        }
        /// <summary>
        /// A bootloader reply carries just the command and its payload, plus the same trailing 1
        /// and 3 as the ECP builders.
        /// </summary>
        private BootloaderFrameService GenerateBootloaderResponseMessage(BootloaderCommand Command, byte[] value)
        {
            return new BootloaderFrameService(Command, value, 1, 3);
        }
        /// <summary>
        /// TestModeDuratin
        /// </summary>
        /// <param name="obj"></param>
        private void TestmodeDurationValuesCallback(object obj)
        {
            bool result = TestmodeDurationValues();
            if (!result)
            {
                TestmodeDurationTimer.Dispose();
            }
        }
        /// <summary>
        /// Ends test mode on the service side: it clears testMode and zeroes the count-up timer, so
        /// the next entry into test mode caps the random start timer again.
        /// </summary>
        private bool TestmodeDurationValues()
        {
            testMode = false;
            timerTESTMODE = 0;
            return false;
        }
        /// <summary>
        /// TestModeUpdateTimer
        /// </summary>
        /// <param name="obj"></param>
        private void TestModeUpdateValuesCallback(object obj)
        {
            bool result;
            lock (thisLock)
            {
                result = TestModeUpdateValues();
            }
            if (!result)
            {
                TestModeUpdateTimer.Dispose();
            }
        }
        private bool TestModeUpdateValues()
        {
            // Mirror of NormalUpdateValues: values drift only while testMode is true. A false
            // testMode or MonitorTimer returns false and stops the timer that calls this.
            return (HPCDataTransfer.Instance.MonitorTimer && (testMode && UpdateValues()));
        }
        /// <summary>
        /// Answers one ECP frame under thisLock. Reads choose a payload by config code, and
        /// unlisted codes give null. Writes store or act on the payload and always get an
        /// acknowledgement, the empty one unless the case builds its own. A frame that is neither a
        /// read nor a write gives null.
        /// </summary>
        public ECPFrameService SendMessage(ECPFrameService message)
        {
            if (message == null)
            {
                return null;
            }
            ECPFrameService response = null;
            // The lock orders concurrent ECP requests against each other and against the timer
            // callbacks that change the same fields.
            lock (thisLock)
            {
                response = null;
                byte[] data = null;
                if (message.IsReadMessage())
                {
                    switch (message.ConfigCode)
                    {
                        case HPCConfigCode.MODEL_NUM:
                            {
                                // Sends the UTF-8 bytes of the model string set by Open or by a
                                // MODEL_NUM write. SERIAL_NUM below works the same way.
                                response = GenerateResponseMessage(message.ConfigCode, Encoding.UTF8.GetBytes(ModelNum));
                                break;
                            }
                        case HPCConfigCode.SERIAL_NUM:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, Encoding.UTF8.GetBytes(SerialNum));
                                break;
                            }
                        case HPCConfigCode.PCB_NUM:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, Encoding.UTF8.GetBytes(PCBNum));
                                break;
                            }
                        case HPCConfigCode.SYS_DATE:
                            {
                                // Reading the date also runs one UpdateValues step. Polling
                                // SYS_DATE therefore moves the values even while the 30-second
                                // timer is stopped or test mode is on, and every third such read
                                // also changes the mode and the fault.
                                UpdateValues();
                                response = GenerateResponseMessage(message.ConfigCode, HPCConverterService.GetDateBytes(date));
                                break;
                            }
                        case HPCConfigCode.SYS_TIME:
                            {
                                 // Time of day as advanced by the clock tick or as set by the last
                                 // SYS_TIME write.
                                 response = GenerateResponseMessage(message.ConfigCode, HPCConverterService.GetTimeBytes(time));
                                break;
                            }
                        case HPCConfigCode.SYS_VERSION:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FirmwareVersion);
                                break;
                            }
                        case HPCConfigCode.BUNCH_CONFIG:
                            {
                                // A 95-byte block built from the stored settings; positions not
                                // set below stay zero. The indexes read here require hrpSP and
                                // lwpSP to hold four bytes, and cfmTon, ehTimerVal, lpDelay,
                                // htgCfmTon and upstageTimer two. A shorter written payload makes
                                // the indexing throw, and the byte[] SendMessage turns that into a
                                // null answer.
                                byte[] configBlock = new byte[95];
                                configBlock[0] = this.cfmTon[0];
                                configBlock[1] = this.cfmTon[1];
                                configBlock[2] = this.fanReduction[0];
                                configBlock[3] = this.dehumReduction[0];
                                configBlock[4] = this.operMode[0];
                                configBlock[5] = this.downstagingSW[0];
                                configBlock[6] = this.hrpSW[0];
                                // HRP_SP and LWP_SP writes store their payloads reversed. Reading
                                // indexes 3 down to 0 restores a four-byte payload to the order it
                                // was written: 00-00-01-2C is stored as 2C-01-00-00 and appears
                                // here as 00-00-01-2C.
                                configBlock[7] = this.hrpSP[3];
                                configBlock[8] = this.hrpSP[2];
                                configBlock[9] = this.hrpSP[1];
                                configBlock[10] = this.hrpSP[0];
                                configBlock[11] = this.hrpSampleRate[0];
                                configBlock[12] = this.smartStageSW[0];
                                configBlock[13] = this.ehNum[0];
                                configBlock[14] = this.ehTimerVal[0];
                                configBlock[15] = this.ehTimerVal[1];
                                configBlock[16] = this.lwpsw[0];
                                configBlock[17] = this.lwpSP[3];
                                configBlock[18] = this.lwpSP[2];
                                configBlock[19] = this.lwpSP[1];
                                configBlock[20] = this.lwpSP[0];
                                configBlock[21] = this.stkOutNum[0];
                                configBlock[22] = this.tempUnits[0];
                                configBlock[23] = this.lockResetSw[0];
                                configBlock[24] = this.freezeProtectSw[0];
                                configBlock[28] = this.lpDelay[0];
                                configBlock[29] = this.lpDelay[1];
                                configBlock[33] = this.alarmType[0];
                                configBlock[55] = this.htgCfmTon[0];
                                configBlock[56] = this.htgCfmTon[1];
                                configBlock[57] = this.HighEfficiencyMode[0];
                                configBlock[68] = this.upstageTimer[0];
                                configBlock[69] = this.upstageTimer[1];
                                response = this.GenerateResponseMessage(message.ConfigCode, configBlock);
                                break;
                            }
                        case HPCConfigCode.CFM_TON:
                            {
                                // Single-setting reads like this one return the stored array,
                                // which the matching write case replaces whole.
                                response = GenerateResponseMessage(message.ConfigCode, cfmTon);
                                break;
                            }
                        case HPCConfigCode.FAN_REDUCTION:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, fanReduction);
                                break;
                            }
                        case HPCConfigCode.DEHUM_REDUCTION:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, dehumReduction);
                                break;
                            }
                        case HPCConfigCode.OPER_MODE:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, operMode);
                                break;
                            }
                        case HPCConfigCode.DOWNSTAGING_SW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, downstagingSW);
                                break;
                            }
                        case HPCConfigCode.HRP_SW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, hrpSW);
                                break;
                            }
                        case HPCConfigCode.HRP_SP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, hrpSP);
                                break;
                            }
                        case HPCConfigCode.HRP_SAMPLE_RATE:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, hrpSampleRate);
                                break;
                            }
                        case HPCConfigCode.SMART_STAGE_SW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, smartStageSW);
                                break;
                            }
                        case HPCConfigCode.EH_NUM:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, ehNum);
                                break;
                            }
                        case HPCConfigCode.EH_TIMER:
                            {
                                // Reports the running ehTimer as four hex digits, so a value of
                                // 300 reads as "012C". ehTimer counts down with the fast monitor
                                // timers, while EH_TIMER writes go to ehTimerVal, which only
                                // BUNCH_CONFIG reports.
                                response = GenerateResponseMessage(message.ConfigCode, ehTimer.ToString("X4"));
                                break;
                            }
                        case HPCConfigCode.LWP_SW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, lwpsw);
                                break;
                            }
                        case HPCConfigCode.AHRI_CFM_FLAG:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, HighEfficiencyMode);
                                break;
                            }
                        case HPCConfigCode.LWP_SP:
                            {
                                // Answers a fixed value. An LWP_SP write changes lwpSP, which only
                                // BUNCH_CONFIG reports. STK_OUT_NUM, TEMP_UNITS, LOCK_RESET_SW,
                                // LP_DELAY, HTG_CFM_TON and UPSTAGE_TIMER below also answer fixed
                                // values, while their writes are stored and show up in
                                // BUNCH_CONFIG.
                                response = GenerateResponseMessage(message.ConfigCode, "00-22");
                                break;
                            }
                        case HPCConfigCode.STK_OUT_NUM:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "02");
                                break;
                            }
                        case HPCConfigCode.TEMP_UNITS:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "01");
                                break;
                            }
                        case HPCConfigCode.LOCK_RESET_SW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "01");
                                break;
                            }
                        case HPCConfigCode.FREEZE_PROTECT_SW:
                            {
                                // Stored array, replaced by FREEZE_PROTECT_SW writes and also sent
                                // at byte 24 of BUNCH_CONFIG.
                                response = GenerateResponseMessage(message.ConfigCode, freezeProtectSw);
                                break;
                            }
                        case HPCConfigCode.SYS_FILTER_RESET:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.SYS_COMP_RT_RESET:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.LP_DELAY:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-2E");
                                break;
                            }
                        case HPCConfigCode.HUM_SP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.MODBUS_SW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.HPC_ADDRESS:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.RAH_SENSE_SW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.COOL_PERCENT:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-00");
                                break;
                            }
                        case HPCConfigCode.HEAT_PERCENT:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-00");
                                break;
                            }
                        case HPCConfigCode.VENT_SW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.FAN_SPEED:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.OUTDOOR_TEMP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.DEHUMID_FLAG:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.HTG_CFM_TON:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "01-65");
                                break;
                            }
                        case HPCConfigCode.EFFECTIVE_CFM:
                            {
                                // Sends the current BlowerRPM as four hex digits, the same figure
                                // BLOWER_RPM reports.
                                response = GenerateResponseMessage(message.ConfigCode, BlowerRPM.ToString("X4"));
                                break;
                            }
                        case HPCConfigCode.E_HEAT_CAPACITY:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.UPSTAGE_TIMER:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "01-2C");
                                break;
                            }
                        case HPCConfigCode.HTG_KWH:
                            {
                                  response = GenerateResponseMessage(message.ConfigCode, "00-00");
                                break;
                            }
                        case HPCConfigCode.CLG_KWH:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-00");
                                break;
                            }
                        case HPCConfigCode.P4_BAUD_RATE:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.BUNCH_FAST_MONITOR:
                            {
                                // Layout of the 95 bytes: 0 test mode; 2, 3, 6, 7 and 9 are Lp,
                                // Hrp, Cs1, Cs2 and Rv as 0 or 1; 14 and 15 the blower value; 23
                                // to 29 the seven fault bytes; 30 the mode ID; 37 to 62 the timer
                                // pairs.
                                byte[] fastMonitorBlock = new byte[95];
                                // The flags are taken before UpdateAllTimer runs. They describe
                                // the state left by the last UpdateValues step, while the timers
                                // below already include this read's tick.
                                fastMonitorBlock[0] = (byte)(testMode ? 1 : 0);
                                fastMonitorBlock[2] = (byte)(Lp ? 1 : 0);
                                fastMonitorBlock[3] = (byte)(Hrp ? 1 : 0);
                                fastMonitorBlock[6] = (byte)(Cs1 ? 1 : 0);
                                fastMonitorBlock[7] = (byte)(Cs2 ? 1 : 0);
                                fastMonitorBlock[9] = (byte)(Rv ? 1 : 0);
                                // FormatInt renders BlowerRPM as four hex digits, for example 1000
                                // as "03E8", and the first two bytes converted from that string
                                // fill positions 14 and 15.
                                fastMonitorBlock[14] = HPCConverterService.HexStringToByteArray(FormatInt(BlowerRPM))[0];
                                fastMonitorBlock[15] = HPCConverterService.HexStringToByteArray(FormatInt(BlowerRPM))[1];
                                fastMonitorBlock[30] = this.operationMode.ID;
                                fastMonitorBlock[23] = this.activeFaults[0];
                                fastMonitorBlock[24] = this.activeFaults[1];
                                fastMonitorBlock[25] = this.activeFaults[2];
                                fastMonitorBlock[26] = this.activeFaults[3];
                                fastMonitorBlock[27] = this.activeFaults[4];
                                fastMonitorBlock[28] = this.activeFaults[5];
                                fastMonitorBlock[29] = this.activeFaults[6];
                                // Every fast monitor read ticks all timers by one. They advance at
                                // the client's polling rate, not with wall time: polling twice a
                                // second makes them count down twice as fast.
                                UpdateAllTimer();
                                byte[] bytes = BitConverter.GetBytes(this.timerRANDOMS_START);
                                // Each timer goes out as its low 16 bits, high byte first, taken
                                // from BitConverter's little-endian bytes. For example, 599
                                // becomes 0x02 then 0x57. A value above 65535 loses its upper
                                // bits.
                                fastMonitorBlock[37] = bytes[1];
                                fastMonitorBlock[38] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerCSX);
                                fastMonitorBlock[39] = bytes[1];
                                fastMonitorBlock[40] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerCSX2Y);
                                fastMonitorBlock[41] = bytes[1];
                                fastMonitorBlock[42] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerLWT);
                                fastMonitorBlock[43] = bytes[1];
                                fastMonitorBlock[44] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerEWT);
                                fastMonitorBlock[45] = bytes[1];
                                fastMonitorBlock[46] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerASC);
                                fastMonitorBlock[47] = bytes[1];
                                fastMonitorBlock[48] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerLPS_FLT);
                                fastMonitorBlock[49] = bytes[1];
                                fastMonitorBlock[50] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerFZC_TRIP);
                                fastMonitorBlock[51] = bytes[1];
                                fastMonitorBlock[52] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerFZE_TRIP);
                                fastMonitorBlock[53] = bytes[1];
                                fastMonitorBlock[54] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerHRP);
                                fastMonitorBlock[55] = bytes[1];
                                fastMonitorBlock[56] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerLLWP);
                                fastMonitorBlock[57] = bytes[1];
                                fastMonitorBlock[58] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerTESTMODE);
                                fastMonitorBlock[59] = bytes[1];
                                fastMonitorBlock[60] = bytes[0];
                                bytes = BitConverter.GetBytes(this.timerFACTORY_MODE);
                                fastMonitorBlock[61] = bytes[1];
                                fastMonitorBlock[62] = bytes[0];
                                response = GenerateResponseMessage(message.ConfigCode, fastMonitorBlock);
                                break;
                            }
                        case HPCConfigCode.BUNCH_TEMPERATURE:
                            {
                                // 32 bytes: four bytes each for ewt, lwt, rat, dat, dwt, drt, fze
                                // and fzc, in that order.
                                data = new byte[32];
                                // Taking FormatIEE754's indexes 3 down to 0 puts each float in the
                                // opposite byte order from the single THERM_ reads. For 52,
                                // THERM_EWT sends 42-50-00-00 and this block holds 00-00-50-42.
                                // Every FormatIEE754 call builds a new array, four per value.
                                data[0] = FormatIEE754(ewt)[3];
                                data[1] = FormatIEE754(ewt)[2];
                                data[2] = FormatIEE754(ewt)[1];
                                data[3] = FormatIEE754(ewt)[0];
                                data[4] = FormatIEE754(lwt)[3];
                                data[5] = FormatIEE754(lwt)[2];
                                data[6] = FormatIEE754(lwt)[1];
                                data[7] = FormatIEE754(lwt)[0];
                                data[8] = FormatIEE754(rat)[3];
                                data[9] = FormatIEE754(rat)[2];
                                data[10] = FormatIEE754(rat)[1];
                                data[11] = FormatIEE754(rat)[0];
                                data[12] = FormatIEE754(dat)[3];
                                data[13] = FormatIEE754(dat)[2];
                                data[14] = FormatIEE754(dat)[1];
                                data[15] = FormatIEE754(dat)[0];
                                data[16] = FormatIEE754(dwt)[3];
                                data[17] = FormatIEE754(dwt)[2];
                                data[18] = FormatIEE754(dwt)[1];
                                data[19] = FormatIEE754(dwt)[0];
                                data[20] = FormatIEE754(drt)[3];
                                data[21] = FormatIEE754(drt)[2];
                                data[22] = FormatIEE754(drt)[1];
                                data[23] = FormatIEE754(drt)[0];
                                data[24] = FormatIEE754(fze)[3];
                                data[25] = FormatIEE754(fze)[2];
                                data[26] = FormatIEE754(fze)[1];
                                data[27] = FormatIEE754(fze)[0];
                                data[28] = FormatIEE754(fzc)[3];
                                data[29] = FormatIEE754(fzc)[2];
                                data[30] = FormatIEE754(fzc)[1];
                                data[31] = FormatIEE754(fzc)[0];
                                response = GenerateResponseMessage(message.ConfigCode, data);
                                break;
                            }
                        case HPCConfigCode.TEST_MODE_SW:
                            {
                                // One byte, 01 while testMode is set and 00 otherwise. The relay
                                // reads below follow the same pattern for their flags.
                                response = GenerateResponseMessage(message.ConfigCode, testMode ? "01" : "00");
                                break;
                            }
                        case HPCConfigCode.FACTORY_MODE_SW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.RELAY_LP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, Lp ? "01" : "00");
                                break;
                            }
                        case HPCConfigCode.RELAY_HRP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, Hrp ? "01" : "00");
                                break;
                            }
                        case HPCConfigCode.RELAY_CS1:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, Cs1 ? "01" : "00");
                                break;
                            }
                        case HPCConfigCode.RELAY_CS2:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, Cs2 ? "01" : "00");
                                break;
                            }
                        case HPCConfigCode.RELAY_RV:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, Rv ? "01" : "00");
                                break;
                            }
                        case HPCConfigCode.RELAY_HUM:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.BLOWER_PWM:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.BLOWER_RPM:
                            {
                                // BlowerRPM is between 500 and 1499 while the mode's G flag is set
                                // and 0 otherwise. FormatInt renders it as four hex digits, for
                                // example 1000 as "03E8".
                                response = GenerateResponseMessage(message.ConfigCode, FormatInt(BlowerRPM));
                                break;
                            }
                        case HPCConfigCode.THERM_EWT:
                            {
                                // A single temperature as a four-byte float, most significant byte
                                // first on a little-endian host. For example, -15 becomes -15.0,
                                // which is C1-70-00-00.
                                response = GenerateResponseMessage(message.ConfigCode, FormatIEE754(ewt));
                                break;
                            }
                        case HPCConfigCode.THERM_LWT:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatIEE754(lwt));
                                break;
                            }
                        case HPCConfigCode.THERM_RAT:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatIEE754(rat));
                                break;
                            }
                        case HPCConfigCode.THERM_DAT:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatIEE754(dat));
                                break;
                            }
                        case HPCConfigCode.THERM_DWTS:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatIEE754(dwt));
                                break;
                            }
                        case HPCConfigCode.THERM_DRTS:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatIEE754(drt));
                                break;
                            }
                        case HPCConfigCode.THERM_FZE:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatIEE754(fze));
                                break;
                            }
                        case HPCConfigCode.THERM_FZC:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatIEE754(fzc));
                                break;
                            }
                        case HPCConfigCode.ANALOG_VDC_SENSE:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "02-50-0C-42");
                                break;
                            }
                        case HPCConfigCode.ANALOG_OVERFLOW:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "02-1B");
                                break;
                            }
                        case HPCConfigCode.TIMER_RANDOMS_START:
                            {
                                // Timer reads return the current value as four hex digits without
                                // ticking it. Only BUNCH_FAST_MONITOR advances the timers.
                                response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerRANDOMS_START));
                                break;
                            }
                        case HPCConfigCode.TIMER_CSX:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerCSX));
                                break;
                            }
                        case HPCConfigCode.TIMER_CSX2Y:
                            {
                                 response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerCSX2Y));
                                break;
                            }
                        case HPCConfigCode.TIMER_LWT:
                            {
                               response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerLWT));
                                break;
                            }
                        case HPCConfigCode.TIMER_EWT:
                            {
                              response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerEWT));
                                break;
                            }
                        case HPCConfigCode.TIMER_ASC:
                            {
                             response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerASC));
                                break;
                            }
                        case HPCConfigCode.TIMER_LPS_FLT:
                            {
                               response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerLPS_FLT));
                                break;
                            }
                        case HPCConfigCode.TIMER_FZC_TRIP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerFZC_TRIP));
                                break;
                            }
                        case HPCConfigCode.TIMER_FZE_TRIP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerFZE_TRIP));
                                break;
                            }
                        case HPCConfigCode.TIMER_HRP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerHRP));
                                break;
                            }
                        case HPCConfigCode.TIMER_LLWP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerLLWP));
                                break;
                            }
                        case HPCConfigCode.TIMER_TESTMODE:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerTESTMODE));
                                break;
                            }
                        case HPCConfigCode.TIMER_FACTORY_MODE:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, FormatInt(timerFACTORY_MODE));
                                break;
                            }
                        case HPCConfigCode.LRT_SHELF:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "FF-FF-FF-FF-FF-FF-FF");
                                break;
                            }
                        case HPCConfigCode.LRT_BLOWER:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-00-00-1B-23-00-04");
                                break;
                            }
                        case HPCConfigCode.LRT_HUMIDIFIER:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-00-00-0E-20-00-03");
                                break;
                            }
                        case HPCConfigCode.LRT_LP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-00-00-0C-0C-00-02");
                                break;
                            }
                        case HPCConfigCode.LRT_HRP:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "FF-FF-FF-FF-FF-FF-FF");
                                break;
                            }
                        case HPCConfigCode.LRT_HR1:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-00-00-09-01-00-00");
                                break;
                            }
                        case HPCConfigCode.LRT_FILTER:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-00-00-10-31-FF-FF");
                                break;
                            }
                        case HPCConfigCode.LRT_REFRIG:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-05-06-06-05-05-01");
                                break;
                            }
                        case HPCConfigCode.SNAPSHOT:
                        case HPCConfigCode.FAULT_SNAPSHOT:
                            {
                                int numberOfSnapshots = 12;
                                // Both snapshot codes answer 12 records of 36 bytes, 432 bytes in
                                // all.
                                byte[] snapshot = new byte[numberOfSnapshots * 36];
                                for (int i = 0; i < numberOfSnapshots; i++)
                                {
                                    // Record layout: byte 2 holds the mode ID and bytes 4 to 35
                                    // the eight temperatures, in BUNCH_TEMPERATURE's order and
                                    // byte order; bytes 0, 1 and 3 stay zero. Record i starts at i
                                    // × 36, so record 2 covers bytes 72 to 107.
                                    snapshot[i * 36 + 2] = this.operationMode.ID;
                                    snapshot[i * 36 + 4] = FormatIEE754(this.ewt)[3];
                                    snapshot[i * 36 + 4 + 1] = FormatIEE754(this.ewt)[2];
                                    snapshot[i * 36 + 4 + 2] = FormatIEE754(this.ewt)[1];
                                    snapshot[i * 36 + 4 + 3] = FormatIEE754(this.ewt)[0];
                                    snapshot[i * 36 + 4 + 4] = FormatIEE754(this.lwt)[3];
                                    snapshot[i * 36 + 4 + 5] = FormatIEE754(this.lwt)[2];
                                    snapshot[i * 36 + 4 + 6] = FormatIEE754(this.lwt)[1];
                                    snapshot[i * 36 + 4 + 7] = FormatIEE754(this.lwt)[0];
                                    snapshot[i * 36 + 4 + 8] = FormatIEE754(this.rat)[3];
                                    snapshot[i * 36 + 4 + 9] = FormatIEE754(this.rat)[2];
                                    snapshot[i * 36 + 4 + 10] = FormatIEE754(this.rat)[1];
                                    snapshot[i * 36 + 4 + 11] = FormatIEE754(this.rat)[0];
                                    snapshot[i * 36 + 4 + 12] = FormatIEE754(this.dat)[3];
                                    snapshot[i * 36 + 4 + 13] = FormatIEE754(this.dat)[2];
                                    snapshot[i * 36 + 4 + 14] = FormatIEE754(this.dat)[1];
                                    snapshot[i * 36 + 4 + 15] = FormatIEE754(this.dat)[0];
                                    snapshot[i * 36 + 4 + 16] = FormatIEE754(this.dwt)[3];
                                    snapshot[i * 36 + 4 + 17] = FormatIEE754(this.dwt)[2];
                                    snapshot[i * 36 + 4 + 18] = FormatIEE754(this.dwt)[1];
                                    snapshot[i * 36 + 4 + 19] = FormatIEE754(this.dwt)[0];
                                    snapshot[i * 36 + 4 + 20] = FormatIEE754(this.drt)[3];
                                    snapshot[i * 36 + 4 + 21] = FormatIEE754(this.drt)[2];
                                    snapshot[i * 36 + 4 + 22] = FormatIEE754(this.drt)[1];
                                    snapshot[i * 36 + 4 + 23] = FormatIEE754(this.drt)[0];
                                    snapshot[i * 36 + 4 + 24] = FormatIEE754(this.fze)[3];
                                    snapshot[i * 36 + 4 + 25] = FormatIEE754(this.fze)[2];
                                    snapshot[i * 36 + 4 + 26] = FormatIEE754(this.fze)[1];
                                    snapshot[i * 36 + 4 + 27] = FormatIEE754(this.fze)[0];
                                    snapshot[i * 36 + 4 + 28] = FormatIEE754(this.fzc)[3];
                                    snapshot[i * 36 + 4 + 29] = FormatIEE754(this.fzc)[2];
                                    snapshot[i * 36 + 4 + 30] = FormatIEE754(this.fzc)[1];
                                    snapshot[i * 36 + 4 + 31] = FormatIEE754(this.fzc)[0];
                                    // One UpdateValues step per record makes the records differ. A
                                    // snapshot read advances iteration by 12, which changes the
                                    // mode and the fault four times, and later reads see the
                                    // values left by the last step.
                                    UpdateValues();
                                }
                                response = GenerateResponseMessage(message.ConfigCode, snapshot);
                                break;
                            }
                        case HPCConfigCode.ENERGY_REPORT:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.FAULTS_ACTIVE:
                            {
                                // Sends the array held at this moment. UpdateValues later assigns
                                // a new array instead of changing this one in place.
                                response = GenerateResponseMessage(message.ConfigCode, activeFaults);
                                break;
                            }
                        case HPCConfigCode.FAULTS_LOG:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "2E-01-02-11-10-25-21-2F-10-02-11-0D-15-21-30-11-05-11-12-20-21-2E-12-05-11-13-10-09-2F-1A-05-11-06-09-09-30-1B-05-11-09-09-09-04-1C-05-11-14-12-0C-30-1D-05-11-10-15-10-2E-1E-05-11-0F-14-1D-2F-1F-05-11-0E-09-1D");
                                break;
                            }
                        case HPCConfigCode.DATALOGGER_FREQ:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.TB_BLOCK:
                            {
                                // TB_BLOCK is a single byte holding the current mode ID.
                                response = GenerateResponseMessage(message.ConfigCode, GenerateTB_BLOCK());
                                break;
                            }
                        case HPCConfigCode.STC_IO:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, GenerateSCT_IOString());
                                break;
                            }
                        case HPCConfigCode.STC_STATES:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "00-01-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-78-43-BE-00-00-00-00");
                                break;
                            }
                        case HPCConfigCode.TIMER_HRP_SAMPLE_DELAY:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.HRP_SAMPLES_LEFT:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.BOOTLOAD_FLAG_SET:
                            {
                                // 01 after a BOOTLOAD_FLAG_SET write of true, otherwise 00.
                                response = GenerateResponseMessage(message.ConfigCode, this.bootloaderFlag ? "01" : "00");
                                break;
                            }
                        case HPCConfigCode.BOOTLOAD_SYSTEM_RESET:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, "");
                                break;
                            }
                        case HPCConfigCode.CHALLENGERESPONSE:
                            {
                                // Sends CHALLENGE as it is. CRPASS reports 01 only after a
                                // CHALLENGERESPONSE write carries these bytes encrypted with the
                                // passcode.
                                response = GenerateResponseMessage(message.ConfigCode, CHALLENGE);
                                break;
                            }
                        case HPCConfigCode.CRPASS:
                            {
                                response = GenerateResponseMessage(message.ConfigCode, crpass ? "01" : "00");
                                break;
                            }
                        // Unlisted read codes leave response null, so Write stages no answer.
                        default: break;
                    }
                }
                else if (message.IsWriteMessage())
                {
                    switch (message.ConfigCode)
                    {
                        case HPCConfigCode.CHALLENGERESPONSE:
                            {
                                // Decrypts the payload with XXTea and the passcode constant.
                                // StructuralEqualityComparer compares the two arrays element by
                                // element, so crpass becomes true only when both length and
                                // content match CHALLENGE.
                                byte[] challenge = XXTea.Decrypt(message.GetPayload(), LANVETEC.Constant.Constants.CRPasscode);
                                crpass = StructuralComparisons.StructuralEqualityComparer.Equals(challenge, CHALLENGE);
                                response = GenerateWriteResponseMessage(HPCConfigCode.CHALLENGERESPONSE, new byte[] { });
                                break;
                            }
                        case HPCConfigCode.CFM_TON:
                            {
                                // Stored as given, without a length check. BUNCH_CONFIG later
                                // reads fixed indexes from these arrays.
                                cfmTon = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.FAN_REDUCTION:
                            {
                                fanReduction = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.DEHUM_REDUCTION:
                            {
                                dehumReduction = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.OPER_MODE:
                            {
                                operMode = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.DOWNSTAGING_SW:
                            {
                                downstagingSW = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.HTG_CFM_TON:
                            {
                                htgCfmTon = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.EH_TIMER:
                            {
                                ehTimerVal = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.UPSTAGE_TIMER:
                            {
                                upstageTimer = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.STK_OUT_NUM:
                            {
                                stkOutNum = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.LP_DELAY:
                            {
                                lpDelay = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.ALARM_TYPE_SW:
                            {
                                alarmType = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.TEMP_UNITS:
                            {
                                tempUnits = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.LOCK_RESET_SW:
                            {
                                lockResetSw = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.HRP_SW:
                            {
                                hrpSW = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.HRP_SP:
                            {
                                var reversedValue = message.GetPayload();
                                // Stored reversed, so HRP_SP reads return the payload in reverse
                                // order while BUNCH_CONFIG restores it. LWP_SP below works the
                                // same way.
                                hrpSP = reversedValue.Reverse().ToArray();
                                break;
                            }
                        case HPCConfigCode.HRP_SAMPLE_RATE:
                            {
                                hrpSampleRate = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.SMART_STAGE_SW:
                            {
                                smartStageSW = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.EH_NUM:
                            {
                                ehNum = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.LWP_SP:
                            {
                                var reversedValue = message.GetPayload();
                                lwpSP = reversedValue.Reverse().ToArray();
                                break;
                            }
                        case HPCConfigCode.LWP_SW:
                            {
                                lwpsw = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.AHRI_CFM_FLAG:
                            {
                                HighEfficiencyMode = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.SYS_DATE:
                            {
                                // The date and time writes replace the clock fields separately,
                                // and the one-second tick keeps adding to whatever values they
                                // hold.
                                date = HPCConverterService.RetrieveDate(message);
                                break;
                            }
                        case HPCConfigCode.SYS_TIME:
                            {
                                time = HPCConverterService.RetrieveTimein24hrFormat(message);
                                break;
                            }
                        case HPCConfigCode.SERIAL_NUM:
                            {
                                // RetrieveString reads the string from the frame, and the matching
                                // read sends it back as UTF-8 bytes.
                                SerialNum = HPCConverterService.RetrieveString(message);
                                break;
                            }
                        case HPCConfigCode.MODEL_NUM:
                            {
                                ModelNum = HPCConverterService.RetrieveString(message);
                                break;
                            }
                        case HPCConfigCode.FREEZE_PROTECT_SW:
                            {
                                freezeProtectSw = message.GetPayload();
                                break;
                            }
                        case HPCConfigCode.SYS_COMP_RT_RESET:
                            {
                                ResetCompressorRuntime = message.GetPayload();
                                // A payload of exactly one byte with value 1 is stored as a single
                                // 0 byte. Any other payload, null included, is stored as given.
                                if (ResetCompressorRuntime != null && ResetCompressorRuntime.SequenceEqual(new byte[] { 1 }))
                                {
                                    ResetCompressorRuntime = new byte[] { 0x00 };
                                }
                                break;
                            }
                        case HPCConfigCode.TEST_MODE_SW:
                            {
                                testMode = HPCConverterService.RetrieveBool(message.GetPayload());
                                // A running 20-minute timer ends with the test mode it was
                                // started for, so only the newest entry raises the elapsed message.
                                TestModeTimer?.Dispose();
                                if (testMode)
                                {
                                    // Each write of true starts a 20-minute (1,200,000 ms) timer.
                                    TestModeTimer = new System.Timers.Timer();
                                    TestModeTimer.Interval = 20 * 60 * 1000;
                                    TestModeTimer.Enabled = true;
                                    TestModeTimer.Elapsed += new System.Timers.ElapsedEventHandler(Time_Elapsed_TestMode);
                                }
                                else
                                {
                                    // Leaving test mode zeroes the count-up timer, so the next
                                    // entry caps timerRANDOMS_START at 10 again.
                                    timerTESTMODE = 0;
                                }
                                break;
                            }
                        case HPCConfigCode.BOOTLOAD_FLAG_SET:
                            {
                                bootloaderFlag = HPCConverterService.RetrieveBool(message.GetPayload());
                                // Both bootloader writes build the same empty write
                                // acknowledgement the fallback below would give. bootloaderMode is
                                // stored only.
                                response = GenerateWriteResponseMessage(HPCConfigCode.BOOTLOAD_FLAG_SET, new byte[] { });
                                break;
                            }
                        case HPCConfigCode.BOOTLOAD_SYSTEM_RESET:
                            {
                                bootloaderMode = HPCConverterService.RetrieveBool(message.GetPayload());
                                response = GenerateWriteResponseMessage(HPCConfigCode.BOOTLOAD_SYSTEM_RESET, new byte[] { });
                                break;
                            }
                        default: break;
                    }
                    // Writes that set no response of their own, unlisted codes included, still get
                    // an empty write acknowledgement.
                    if (response == null)
                    {
                        response = GenerateWriteResponseMessage(message.ConfigCode, new byte[] { });
                    }
                }
            }
            return response;
        }
        /// <summary>
        /// Runs on a timer thread. Dispatcher.Invoke marshals the work to the UI thread and waits
        /// for it to finish.
        /// </summary>
        private void Time_Elapsed_TestMode(Object sender, System.Timers.ElapsedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Disposing the timer here makes the 20-minute timer fire only once.
                TestModeTimer.Dispose();
                // Dims the live monitor, the frame and the breadcrumb to 0.3 while the message is
                // shown.
                CommonServiceLocator.ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                Window currentWindow = null;
                // Open windows are matched by type name. A matching popup has its view model's
                // WindowOpacity set to 0.8, and the last match is remembered for restoring later.
                foreach (Window window in Application.Current.Windows)
                {
                    if (window.GetType().Name == "ProgressPopUp" || window.GetType().Name == "UserGuide" || window.GetType().Name == "LegalInformationPopup")
                    {
                        if (window.GetType().Name == "ProgressPopUp")
                        {
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<UnitInformationViewModel>().WindowOpacity = 0.8;
                        }
                        else if (window.GetType().Name == "UserGuide")
                        {
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<UserGuideViewModel>().WindowOpacity = 0.8;
                        }
                        else if (window.GetType().Name == "LegalInformationPopup")
                        {
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<SplashScreenViewModel>().WindowOpacity = 0.8;
                        }
                        currentWindow = window;
                    }
                }

                // After the box returns, the view model leaves test mode: the off box shows, the
                // on box hides and HPCDataTransfer.TestMode is cleared. The service's own testMode
                // field is not touched here and keeps its value until a TEST_MODE_SW write.
                var result = CustomMessageBox.Show("Test mode", "Test Mode Timer Has Been Elapsed", MessageBoxButton.OK, popupheight: 150, titleFontsize: 20);
                CommonServiceLocator.ServiceLocator.Current.GetInstance<HPCDataTransfer>().IsVisibleBoxOff = System.Windows.Visibility.Visible;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<HPCDataTransfer>().IsVisibleBoxOn = System.Windows.Visibility.Collapsed;
                HPCDataTransfer.Instance.TestMode = false;
                // Opacities are restored only when the box returns None; any other result leaves
                // the dimming in place. If a popup was found, only that popup and its view model
                // return to 1 and the main page stays at 0.3. Otherwise the main page, frame and
                // breadcrumb return to 1.
                if (result == MessageBoxResult.None)
                {
                    if (currentWindow != null)
                    {
                        if (currentWindow.GetType().Name == "ProgressPopUp")
                        {
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<UnitInformationViewModel>().WindowOpacity = 1;
                        }
                        else if (currentWindow.GetType().Name == "UserGuide")
                        {
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<UserGuideViewModel>().WindowOpacity = 1;
                        }
                        else if (currentWindow.GetType().Name == "LegalInformationPopup")
                        {
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<SplashScreenViewModel>().WindowOpacity = 1;
                        }
                        currentWindow.Opacity = 1;
                    }
                    else
                    {
                        CommonServiceLocator.ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                        CommonServiceLocator.ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
                        CommonServiceLocator.ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                    }
                }
            }));
        }
        /// <summary>
        /// Converts the value to a 32-bit float and reverses BitConverter's bytes, which puts the
        /// most significant byte first on a little-endian host: 52 gives 42-50-00-00. Integers in
        /// the simulated range convert to floats exactly.
        /// </summary>
        private byte[] FormatIEE754(int value)
        {
            byte[] bytes = BitConverter.GetBytes((float)value);
            return new byte[] { bytes[3], bytes[2], bytes[1], bytes[0] };
        }
        /// <summary>
        /// Unlike GenerateRandomNumber, both ends are included. Random.Next(n) returns 0 to n − 1,
        /// so RandInt(0, 7) gives 0 to 7 and RandInt(0, 6) gives a valid index into the seven fault
        /// bytes.
        /// </summary>
        private static int RandInt(int min, int max)
        {
            return RandomInstance.Next(max - min + 1) + min;
        }
        /// <summary>
        /// Ticks ehTimer and the countdown timers down by one and, in test mode, counts
        /// timerTESTMODE up. BUNCH_FAST_MONITOR calls it once per read, and it always returns true.
        /// </summary>
        private bool UpdateAllTimer()
        {
            int interval = 1;
            this.ehTimer = UpdateTimer(this.ehTimer, interval, false);
            this.timerRANDOMS_START = UpdateTimer(this.timerRANDOMS_START, interval, false);
            this.timerCSX = UpdateTimer(this.timerCSX, interval, false);
            this.timerCSX2Y = UpdateTimer(this.timerCSX2Y, interval, false);
            this.timerLWT = UpdateTimer(this.timerLWT, interval, false);
            this.timerEWT = UpdateTimer(this.timerEWT, interval, false);
            this.timerASC = UpdateTimer(this.timerASC, interval, false);
            this.timerLPS_FLT = UpdateTimer(this.timerLPS_FLT, interval, false);
            this.timerFZC_TRIP = UpdateTimer(this.timerFZC_TRIP, interval, false);
            this.timerFZE_TRIP = UpdateTimer(this.timerFZE_TRIP, interval, false);
            this.timerHRP = UpdateTimer(this.timerHRP, interval, false);
            this.timerLLWP = UpdateTimer(this.timerLLWP, interval, false);
            if (testMode)
            {
                // On the first tick after test mode starts, timerTESTMODE is still 0, so the
                // random start timer is capped. For example, 250 ticks to 249 above and is then
                // set to 10. The count-up that follows makes timerTESTMODE 1, so later ticks skip
                // the cap.
                if(this.timerTESTMODE==0 && this.timerRANDOMS_START > 10)
                {
                    this.timerRANDOMS_START = 10;
                }
                this.timerTESTMODE = UpdateTimer(this.timerTESTMODE, interval, true);
            }
            this.timerFACTORY_MODE = UpdateTimer(this.timerFACTORY_MODE, interval, false);
            return true;
        }
        /// <summary>
        /// One drift step, run under the caller's lock. It moves the eight temperatures, may flip
        /// relay flags, and on iteration 0, 3, 6 and so on picks a new mode and fault. It then sets
        /// the blower and Rv from the mode and returns MonitorTimer, so the timer callbacks know
        /// whether to keep running.
        /// </summary>
        private bool UpdateValues()
        {
            dat = UpdateTemperature(dat);
            rat = UpdateTemperature(rat);
            fze = UpdateTemperature(fze);
            fzc = UpdateTemperature(fzc);
            ewt = UpdateTemperature(ewt);
            lwt = UpdateTemperature(lwt);
            drt = UpdateTemperature(drt);
            dwt = UpdateTemperature(dwt);
            int factor = 67;
            // GenerateRandomNumber(0, 200) gives 0 to 199, and 67 of those values fall below the
            // factor. Each flag therefore flips with a 67-in-200 (33.5%) chance per step.
            Eh1 = GenerateRandomNumber(0, 200) < factor ? !Eh1 : Eh1;
            Eh2 = GenerateRandomNumber(0, 200) < factor ? !Eh2 : Eh2;
            Lp = GenerateRandomNumber(0, 200) < factor ? !Lp : Lp;
            Hrp = GenerateRandomNumber(0, 200) < factor ? !Hrp : Hrp;
            Cs1 = GenerateRandomNumber(0, 200) < factor ? !Cs1 : Cs1;
            Cs2 = GenerateRandomNumber(0, 200) < factor ? !Cs2 : Cs2;
            if (this.iteration % 3 == 0)
            {
                this.operationMode = null;
                // Draws keys 0 to 126, cast to byte, until one yields a mode whose Description is
                // not "Invalid". A key with no entry, or an Invalid entry, means another draw.
                while (this.operationMode == null || this.operationMode.Description == "Invalid")
                {
                    int candidate = GenerateRandomNumber(0, 127);
                    OperationModeData.Instance.OperationModes.TryGetValue((byte)candidate, out this.operationMode);
                }
                // A fresh array clears the previous fault, then one bit is set. For example,
                // RandInt(0, 6) = 2 and RandInt(0, 7) = 5 give activeFaults[2] = 0x20.
                this.activeFaults = new byte[7];
                this.activeFaults[RandInt(0, 6)] = (byte)(1 << RandInt(0, 7));
            }
            // BlowerRPM is 500 to 1499 when the mode's G flag is set and 0 otherwise. Rv is the
            // inverse of the mode's O flag, so it changes only when the mode does.
            BlowerRPM = this.operationMode.G ? GenerateRandomNumber(500, 1500) : 0;
            Rv = !this.operationMode.O;
            this.iteration++;
            return HPCDataTransfer.Instance.MonitorTimer;
        }
        /// <summary>
        /// Counts down by intervall with a floor of zero, or counts up by one whatever intervall
        /// is. For example, (5, 1) gives 4, (0, 1) gives 0 and (7, 1, true) gives 8.
        /// </summary>
        private int UpdateTimer(int timer,int intervall, bool IsForwardCounter=false)
        {
            if (IsForwardCounter==false)
            {
                timer = Math.Max(0, timer - intervall);
            }
            else
            {
                timer = timer + 1;
            }

            return timer;
        }
        /// <summary>
        /// Steps the value by 0 to 9 toward a fresh random target between -15 and 120; a target
        /// equal to the value counts as lower. At 100, with a step of 7 and a target of 40, the
        /// result is 93. There is no clamp, so 118 can reach 127, but every target is then below
        /// it, so the next step goes down or stays put.
        /// </summary>
        private int UpdateTemperature(int temperature)
        {
            int max = GenerateRandomNumber(0, 10);
            if (GenerateRandomNumber(120, -16) > temperature)
            {
                temperature += max;
            }
            else
            {
                temperature -= max;
            }
            return temperature;
        }
        /// <summary>
        /// Four digits of the 16-bit value, so a negative value is its two's complement: -15 gives
        /// "FFF1".
        /// </summary>
        private string FormatInt(int temperature)
        {
            return ((ushort)temperature).ToString("X4");
        }
        private byte[] GenerateTB_BLOCK()
        {
            // One-byte block holding the ID of the current mode.
            return new byte[] { this.operationMode.ID };
        }
        /// <summary>
        /// The result is eight four-digit temperatures, then eight zero bytes, two zero bytes, the
        /// relay byte, the Eh2 byte and a trailing zero byte: 58 hex digits.
        /// </summary>
        private string GenerateSCT_IOString()
        {
            string result = "";
            result += FormatInt(ewt);
            result += FormatInt(lwt);
            result += FormatInt(rat);
            result += FormatInt(dat);
            result += FormatInt(dwt);
            result += FormatInt(drt);
            result += FormatInt(fze);
            result += FormatInt(fzc);
            result += "0000" + "0000" + "0000" + "0000";
            result += (0).ToString("X2");
            result += "00";
            // Bit layout: Eh1 is bit 0, Lp bit 1, Hrp bit 2, Rv bit 5, Cs2 bit 6 and Cs1 bit 7.
            // With only Lp and Cs1 set, 0x02 + 0x80 gives 0x82, rendered "82". The Eh2 byte after
            // it is "04" when Eh2 is set, else "00".
            byte relays = 0;
            relays += (byte)(Eh1 ? 0b1 : 0b0);
            relays += (byte)(Lp ? 0b10 : 0b0);
            relays += (byte)(Hrp ? 0b100 : 0b0);
            relays += (byte)(Rv ? 0b100000 : 0b0);
            relays += (byte)(Cs1 ? 0b10000000 : 0b0);
            relays += (byte)(Cs2 ? 0b1000000 : 0b0);
            result += relays.ToString("X2");
            result += (Eh2 ? 0b100 : 0b0).ToString("X2");
            result += "00";
            return result;
        }
        public bool Close()
        {
            try
            {
                // Marks the current buffer as consumed, so DataAvailable reports false until the
                // next answer is staged. This lets WriteAnswer end and release the semaphore it
                // holds while an answer is staged, which Close then takes.
                BytesRead = OutputBuffer.Length;
                semaphore.Wait();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Returns the semaphore Close took, so a later Write can stage an answer again.
                semaphore.Release();
            }
            return true;
        }
        public bool DataAvailable()
        {
            // True from the moment WriteAnswer stages an answer until ReadSocket empties the
            // buffer or Close marks it read.
            return BytesRead < OutputBuffer.Length;
        }
        public Queue<byte> QueueContentsCopy()
        {
            return null;
        }
        public byte ReadByte()
        {
            return 0x00;
        }
        /// <summary>
        /// Hands the staged answer to the caller and leaves an empty buffer behind. The shrinking
        /// length, not BytesRead, ends WriteAnswer's wait. With nothing staged it returns an empty
        /// array.
        /// </summary>
        public byte[] ReadSocket()
        {
            var bytesToSend = new byte[OutputBuffer.Length];
            Array.Copy(OutputBuffer, bytesToSend, OutputBuffer.Length); 
            OutputBuffer = new byte[0];
            return bytesToSend;
        }
        /// <summary>
        /// Answers bootloader commands without taking thisLock. Replies are fixed payloads except
        /// for the authentication pair, and unlisted commands give null, so no answer is staged.
        /// </summary>
        public BootloaderFrameService SendMessage(BootloaderFrameService frame)
        {
            if (frame == null)
            {
                return null;
            }
            BootloaderFrameService response = null;
            switch (frame.Command)
            {
                case BootloaderCommand.READ_VERSION:
                    {
                        response = this.GenerateBootloaderResponseMessage(frame.Command, new byte[] { 2, 32 });
                        break;
                    }
                case BootloaderCommand.ERASE_FLASH:
                    {
                        response = this.GenerateBootloaderResponseMessage(frame.Command, new byte[] { });
                        break;
                    }
                case BootloaderCommand.SIGNATURE:
                    {
                        response = this.GenerateBootloaderResponseMessage(frame.Command, new byte[] { });
                        break;
                    }
                case BootloaderCommand.PROGRAM_FLASH:
                    {
                        response = this.GenerateBootloaderResponseMessage(frame.Command, new byte[] { });
                        break;
                    }
                case BootloaderCommand.READ_CRC:
                    {
                        response = this.GenerateBootloaderResponseMessage(frame.Command, new byte[] { 1 });
                        break;
                    }
                case BootloaderCommand.JUMP_TO_APPLICATION:
                    {
                        response = this.GenerateBootloaderResponseMessage(frame.Command, new byte[] { });
                        break;
                    }
                case BootloaderCommand.AUTHENTICATION_STATUS:
                    {
                        // 1 after a WRITE_CHALLENGE_RESPONSE whose decrypted payload matched
                        // CHALLENGE, otherwise 0.
                        byte status = BootloaderAuthStatus ? (byte)1 : (byte)0;
                        response = this.GenerateBootloaderResponseMessage(frame.Command, new byte[] { status });
                        break;
                    }
                case BootloaderCommand.CHALLENGE_REQUEST:
                    {
                        // Sends the same CHALLENGE bytes as the ECP CHALLENGERESPONSE read.
                        response = this.GenerateBootloaderResponseMessage(frame.Command, CHALLENGE);
                        break;
                    }
                case BootloaderCommand.WRITE_CHALLENGE_RESPONSE:
                    {
                        // Same check as the ECP CHALLENGERESPONSE write, but the result goes to
                        // BootloaderAuthStatus, which AUTHENTICATION_STATUS reports; crpass is
                        // left unchanged.
                        byte[] challenge = XXTea.Decrypt(frame.Payload, LANVETEC.Constant.Constants.CRPasscode);
                        BootloaderAuthStatus = StructuralComparisons.StructuralEqualityComparer.Equals(challenge, CHALLENGE);
                        response = this.GenerateBootloaderResponseMessage(frame.Command, new byte[] { });
                        break;
                    }
                default: break;
            }
            return response;
        }
    }
}
