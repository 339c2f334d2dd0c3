/*
 * Manages one TCP connection to Constants.HPC_IP and Constants.HPC_PORT, held in a static Socket
 * that every instance shares. Open connects with a two-second wait. Write makes sure a connection
 * exists through RetrySocketOpen, sends through WriteData, and if that send fails reopens and
 * sends once more. Incoming data is taken in one of two ways. Read loops while connected and fills
 * the InputStream queue, which ReadByte, DataAvailable and QueueContentsCopy use under a lock on
 * that queue; ReadSocket instead returns pending bytes directly. WriteData and Close serialize on
 * a semaphore that Open replaces after each successful connect.
 */
using LANVETEC.Constant;
using LANVETEC.Interface;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace LANVETEC.Service
{
    public class SocketConnectionService : ISocketConnectionInterface
    {
        public static SocketConnectionService Instance { get; } = new SocketConnectionService();
        /// <summary>
        /// Static, so all instances use one socket even though ConnectionStatus belongs to each
        /// instance.
        /// </summary>
        private static Socket Socket;
        private SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Set when a connect attempt times out. Nothing here clears it, and while it is true
        /// RetrySocketOpen makes no attempt.
        /// </summary>
        public bool IsSocketConnectionfailed { get; set; } = false;
        /// <summary>
        /// Bytes received by Read that are waiting for ReadByte; every access locks on this queue.
        /// </summary>
        private readonly Queue<byte> InputStream = new Queue<byte>();
        public SocketConnectionService()
        {
        }

        /// <summary>
        /// Log prefix built from the current managed thread id, e.g. "7 SocketConnectionService: ".
        /// </summary>
        private string TAG
        {
            get
            {
                return Environment.CurrentManagedThreadId + " SocketConnectionService: ";
            }
        }
        public bool ConnectionStatus { get; set; }
        public async Task<bool> Open()
        {
            try
            {
                // Task.Delay(0) is already complete, so the rest of the method runs synchronously
                // on the caller's thread.
                await Task.Delay(0);
                
                // An existing connection is kept and reported as true without creating a new
                // socket.
                if (ConnectionStatus != true)
                {

                    Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    SocketPermission socketPermission = new SocketPermission(NetworkAccess.Connect, TransportType.Tcp, "", SocketPermission.AllPorts);
                    socketPermission.Demand();
                    // Blocks for at most 2000 ms while the connect runs; Socket.Connected then
                    // tells whether it succeeded.
                    Socket.BeginConnect(Constants.HPC_IP, Convert.ToInt32(Constants.HPC_PORT), null, null).AsyncWaitHandle.WaitOne(2000, true);
                    if (Socket.Connected)
                    {
                        ConnectionStatus = true;
                        // Each new connection gets a fresh semaphore with one free slot.
                        semaphore = new SemaphoreSlim(1, 1);
                    }
                    else
                    {
                        Socket.Close();
                        IsSocketConnectionfailed = true;
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception drops the socket without setting IsSocketConnectionfailed, so
                // RetrySocketOpen can still try again.
                Socket = null;
                return false;
            }
            return ConnectionStatus;
        }
        /// <summary>
        /// Returns false at once when not connected. Otherwise it holds the caller until
        /// ConnectionStatus turns false or a receive throws, and returns true only if bytes arrived
        /// and no exception ended the loop.
        /// </summary>
        public async Task<bool> Read()
        {
            bool status = false;
            int availableBytes = 0;
            try
            {
                while (ConnectionStatus == true)
                {
                    while (Socket.Available > 0)
                    {
                        // The buffer is sized to what is pending at that moment; Receive reports
                        // how many bytes it actually copied.
                        byte[] dataBuff = new byte[Socket.Available];
                        availableBytes = Socket.Receive(dataBuff);
                        lock (InputStream)
                        {
                            for (int i = 0; i < availableBytes; i++)
                            {
                                InputStream.Enqueue(dataBuff[i]);
                            }
                        }
                        // The short pause lets more of a message arrive before Available is
                        // checked again.
                        System.Threading.Thread.Sleep(5);
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ConnectionStatus = false;
                status = false;
            }
            return await Task.FromResult(status);
        }
        /// <summary>
        /// Collects the pending bytes into a buffer that starts at 512 bytes and grows to hold them,
        /// and returns an exact-length copy. The result is empty when nothing is pending.
        /// </summary>
        public byte[] ReadSocket()
        {
            int BytestoRead = 0;
            int BytesRead = 0;
            int TotalBytesRead = 0;

            byte[] ReadBuffer = null;
            byte[] dataBuffer = new byte[512];
            try
            {
                while (Socket.Available > 0)
                {
                    BytestoRead = Socket.Available;
                    if (TotalBytesRead + BytestoRead > dataBuffer.Length)
                    {
                        Array.Resize(ref dataBuffer, TotalBytesRead + BytestoRead);
                    }
                    // Bytes land after those already read. For example, 300 pending fill 0–299;
                    // 400 more push the total to 700, so the buffer grows from 512 to 700 and they
                    // are read at offset 300.
                    BytesRead = Socket.Receive(dataBuffer, TotalBytesRead, BytestoRead, SocketFlags.None);
                    TotalBytesRead += BytesRead;
                    System.Threading.Thread.Sleep(5);
                }
            }
            catch (Exception ex)
            {
                // A failed receive marks the connection down; the bytes read before it are still
                // returned.
                ConnectionStatus = false;
            }
            ReadBuffer = new byte[TotalBytesRead];
            System.Buffer.BlockCopy(dataBuffer, 0, ReadBuffer, 0, TotalBytesRead);
            return ReadBuffer;
        }
        public async Task<bool> Write(byte[] message)
        {
            bool status = false;
            // If there is still no connection after RetrySocketOpen's attempts, nothing is sent.
            bool RetryStatus = await RetrySocketOpen();
            if (RetryStatus == false)
            {
                return status;
            }
            bool WriteStatus = await WriteData(message);
            if (WriteStatus == false)
            {
                // A failed send has already disposed the socket, so one reopen and one more send
                // are tried, and the second send's result is returned.
                if (await RetrySocketOpen())
                {
                    return await WriteData(message);
                }
            }
            else
            {
                status = true;
            }
            return status;
        }

        public async Task<bool> WriteData(byte[] message)
        {
            bool status = false;
            // Sends are serialized with Close, so the socket is not disposed in the middle of a
            // send. The semaphore taken is the one released, even when Open has replaced it.
            SemaphoreSlim taken = semaphore;
            await taken.WaitAsync();
            try
            {
                if (ConnectionStatus == true)
                {
                    Socket.Send(message);
                    status = true;
                }
            }
            catch (Exception e)
            {
                // The broken socket is disposed so that the next Write goes through
                // RetrySocketOpen and opens a new one.
                if (Socket != null)
                {
                    Socket.Dispose();
                    Socket = null;
                }
                ConnectionStatus = false;
            }
            finally
            {
                taken.Release();
            }
            return status;
        }
        /// <summary>
        /// Calls Open up to five times while disconnected and returns the resulting
        /// ConnectionStatus, which is true at once if already connected. A timeout in Open sets
        /// IsSocketConnectionfailed, so the remaining passes skip Open; only exceptions from Open
        /// leave room for further attempts.
        /// </summary>
        public async Task<bool> RetrySocketOpen()
        {
            int RetryCount = 0;
            while (ConnectionStatus == false && RetryCount < 5)
            {
                RetryCount = RetryCount + 1;
                if (!IsSocketConnectionfailed)
                {
                    bool status = await Open();
                    if (status == true)
                    {
                        break;
                    }
                }

            }
            return ConnectionStatus;
        }
        /// <summary>
        /// Queue.Dequeue throws InvalidOperationException on an empty queue, so callers check
        /// DataAvailable first.
        /// </summary>
        public byte ReadByte()
        {
            lock (InputStream)
            {
                return InputStream.Dequeue();
            }
        }
        /// <summary>
        /// Waits synchronously for the semaphore, then disposes the socket. Returns true only when
        /// there was a connection or socket to close.
        /// </summary>
        public bool Close()
        {
            bool status = false;
            SemaphoreSlim taken = semaphore;
            taken.Wait();
            try
            {
                if (ConnectionStatus == true || Socket != null)
                {
                    Socket.Dispose();
                    Socket = null;
                    ConnectionStatus = false;
                    status = true;
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                taken.Release();
            }
            return status;
        }
        public bool DataAvailable()
        {
            lock (InputStream)
            {
                return InputStream.Count > 0;
            }
        }

        /// <summary>
        /// Returns a snapshot; later reads and dequeues do not change it.
        /// </summary>
        public Queue<byte> QueueContentsCopy()
        {
            lock (InputStream)
            {
                return new Queue<byte>(InputStream.ToArray());
            }
        }
    }
}
