/*
 * Declares a socket connection in which open, retry, read and write return tasks of bool, while
 * close, availability checks and byte-level reads run synchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LANVETEC.Interface
{
    public interface ISocketConnectionInterface
    {
        bool ConnectionStatus { get; }
        bool IsSocketConnectionfailed { get; set; }
        Task<bool> Open();
        Task<bool> RetrySocketOpen();
        Task<bool> Read();
        Task<bool> Write(byte[] message);
        bool Close();
        bool DataAvailable();
        byte ReadByte();
        byte[] ReadSocket();
        Queue<byte> QueueContentsCopy();
    }
}
