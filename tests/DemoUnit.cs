using System.Diagnostics;
using System.Threading.Tasks;
using LANVETEC.Interface;
using LANVETEC.Service;

namespace LANVETEC.Tests
{
    /// <summary>
    /// Sends a frame over a link's byte interface, as ConnectionHandler's loop does, and waits for
    /// the answer. The demo unit's 30 s drift timer reaches WPF view models, which do not load under
    /// Mono, so a test run must end well before it fires.
    /// </summary>
    internal static class DemoUnit
    {
        public static async Task<byte[]> Exchange(ISocketConnectionInterface link, byte[] frame)
        {
            await link.Write(frame);
            return await Receive(link);
        }

        public static async Task<byte[]> Receive(ISocketConnectionInterface link)
        {
            Stopwatch watch = Stopwatch.StartNew();
            byte[] answer = link.ReadSocket();
            while (answer.Length == 0 && watch.ElapsedMilliseconds < 2000)
            {
                await Task.Delay(5);
                answer = link.ReadSocket();
            }
            return answer;
        }

        public static async Task<ECPFrameService> Exchange(ISocketConnectionInterface link, ECPFrameService frame)
        {
            return new ECPFrameService(await Exchange(link, frame.Content));
        }
    }
}
