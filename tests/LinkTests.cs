/*
 * Tests SocketConnectionService against a TcpListener at Constants.HPC_IP and HPC_PORT, which
 * plays the unit. Frames written through the link are read raw from the accepted stream, and
 * frames written on that stream are received through DemoUnit.Receive and parsed. With no listener
 * started, Open fails, sets IsSocketConnectionfailed, and retries and writes return false. The
 * login test runs the challenge exchange on the DemoConnectionService singleton with the
 * configured key and with a changed key. It then closes the link while a reply waits unread and
 * checks how XXTea pads.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using LANVETEC.Common.Constant;
using LANVETEC.Constant;
using LANVETEC.Service;
using LANVETEC.Service.Encryption;
using Xunit;

namespace LANVETEC.Tests
{
    /// <summary>
    /// The link to the unit: the TCP socket at the configured address, and the challenge login as
    /// the demo unit answers it.
    /// </summary>
    public class LinkTests
    {
        [Fact]
        public async Task SocketExchangesFramesWithTheUnitAtTheConfiguredAddress()
        {
            TcpListener unit = new TcpListener(IPAddress.Parse(Constants.HPC_IP), Convert.ToInt32(Constants.HPC_PORT));
            // The listener must be started before Open, or the connection would be refused.
            unit.Start();
            SocketConnectionService link = new SocketConnectionService();
            try
            {
                Assert.True(await link.Open());
                using (TcpClient accepted = await unit.AcceptTcpClientAsync())
                {
                    NetworkStream stream = accepted.GetStream();
                    byte[] request = ECPFrameService.GenerateRequestMessage(HPCConfigCode.SERIAL_NUM, 1000, 3).Content;
                    Assert.True(await link.Write(request));
                    byte[] received = new byte[request.Length];
                    int read = 0;
                    // ReadAsync may return fewer bytes than asked, so the loop keeps reading until
                    // the whole request has been compared.
                    while (read < received.Length)
                    {
                        read += await stream.ReadAsync(received, read, received.Length - read);
                    }
                    Assert.Equal(request, received);

                    // The reply goes from HPC to SCT with the RESPONSE flag and payload 0x41 0x42,
                    // which RetrieveString reads as the text "AB".
                    byte[] reply = new ECPFrameService(Address.HPC, Address.SCT, HPCConfigCode.SERIAL_NUM, new[] { Flag.RESPONSE },
                        new byte[] { 0x41, 0x42 }, 1, 3).Content;
                    await stream.WriteAsync(reply, 0, reply.Length);
                    ECPFrameService answer = new ECPFrameService(await DemoUnit.Receive(link));
                    Assert.Equal(HPCConfigCode.SERIAL_NUM, answer.ConfigCode);
                    Assert.Equal("AB", HPCConverterService.RetrieveString(answer));

                    // A reply longer than 512 bytes arrives whole.
                    byte[] longReply = new ECPFrameService(Address.HPC, Address.SCT, HPCConfigCode.SNAPSHOT, new[] { Flag.RESPONSE },
                        new byte[600], 1, 3).ByteArray();
                    await stream.WriteAsync(longReply, 0, longReply.Length);
                    // The pause gives the whole multi-frame write time to reach the link before
                    // Receive reads it.
                    await Task.Delay(100);
                    Assert.Equal(600, new ECPFrameService(await DemoUnit.Receive(link)).GetPayload().Length);
                }
            }
            finally
            {
                // Closing in finally frees the configured port even when an assert fails, so the
                // next test can bind it.
                link.Close();
                unit.Stop();
            }
        }

        [Fact]
        public async Task RefusedConnectionFailsAndStopsTheRetries()
        {
            SocketConnectionService link = new SocketConnectionService();
            // Nothing listens in this test, so the connection to the configured address is
            // refused.
            Assert.False(await link.Open());
            Assert.True(link.IsSocketConnectionfailed);
            Assert.False(await link.RetrySocketOpen());
            Assert.False(await link.Write(new byte[] { 0xFC }));
        }

        [Fact]
        public async Task DemoUnitPassesTheLoginWithTheConfiguredKeyOnly()
        {
            DemoConnectionService demo = DemoConnectionService.Instance;
            // The demo singleton is shared with the monitor tests, and the login only runs once
            // RetrySocketOpen reports success.
            Assert.True(await demo.RetrySocketOpen());

            Assert.Equal(new byte[] { 1 }, await Login(demo, Constants.CRPasscode));
            byte[] otherKey = (byte[])Constants.CRPasscode.Clone();
            // Flipping the first key byte gives a wrong answer, so CRPASS then reads 0 instead of
            // 1.
            otherKey[0] ^= 0xFF;
            Assert.Equal(new byte[] { 0 }, await Login(demo, otherKey));

            // Closing the link while an answer waits unread does not hang.
            await demo.Write(ECPFrameService.GenerateRequestMessage(HPCConfigCode.CRPASS, 1000, 3).Content);
            // Close runs on a task with a two-second limit, so a close that blocks on the unread
            // CRPASS reply fails rather than hangs.
            Assert.True(Task.Run(() => demo.Close()).Wait(2000));
            demo.ReadSocket();

            // A single word is padded, not lost.
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, XXTea.Decrypt(XXTea.Encrypt(new byte[] { 1, 2, 3 }, otherKey), otherKey).Take(4));
        }

        /// <summary>
        /// The three steps HPCFunctions sends: read the challenge, write it back encrypted, read
        /// CRPASS.
        /// </summary>
        private static async Task<byte[]> Login(DemoConnectionService demo, byte[] key)
        {
            // The challenge is eight bytes, which XXTea encrypts with the given key as the answer
            // the demo unit checks.
            ECPFrameService challenge = await DemoUnit.Exchange(demo, ECPFrameService.GenerateRequestMessage(HPCConfigCode.CHALLENGERESPONSE, 1000, 3));
            Assert.Equal(8, challenge.GetPayload().Length);
            byte[] answer = XXTea.Encrypt(challenge.GetPayload(), key);
            ECPFrameService acknowledgement = await DemoUnit.Exchange(demo, ECPFrameService.GenerateWriteMessage(HPCConfigCode.CHALLENGERESPONSE, answer, 1000, 3));
            Assert.True(acknowledgement.IsWriteMessage() && acknowledgement.IsResponse());
            ECPFrameService pass = await DemoUnit.Exchange(demo, ECPFrameService.GenerateRequestMessage(HPCConfigCode.CRPASS, 1000, 3));
            return pass.GetPayload();
        }
    }
}
