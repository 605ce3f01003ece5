using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace QuavaVex.Services.DAO
{
    /// <summary>
    /// Talks to one device through its write and read handles in fixed-size reports. Actions put on
    /// queue run in order on the DAO's own worker thread; the Send methods may also be called
    /// directly from any thread. A write and the read of its reply always happen as one pair.
    /// </summary>
    public class SafeFileHandleDAO
    {
        private const int ReadTimeoutMs = 500;

        public ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        private readonly uint bufferSize;
        private readonly FileStream writeStream;
        private readonly FileStream readStream;

        /// <summary>
        /// Replies taken off the read handle by the reader thread. Completed when the handle ends.
        /// </summary>
        private readonly BlockingCollection<byte[]> replies = new BlockingCollection<byte[]>();

        // Keeps each write and the read of its reply together.
        private readonly object sendLock = new object();
        // Guards taking an action off the queue and the running flag.
        private readonly object queueLock = new object();
        private bool actionRunning;
        private volatile bool closed;

        public SafeFileHandleDAO(SafeFileHandle writeHandle, SafeFileHandle readHandle, uint bufferSize)
        {
            this.bufferSize = bufferSize;
            writeStream = new FileStream(writeHandle, FileAccess.Write, 1);
            readStream = new FileStream(readHandle, FileAccess.Read, 1);

            Thread reader = new Thread(ReadReports) { IsBackground = true, Name = "SafeFileHandleDAO reader" };
            reader.Start();
            Thread worker = new Thread(RunQueue) { IsBackground = true, Name = "SafeFileHandleDAO queue" };
            worker.Start();
        }

        /// <summary>
        /// Writes one report and returns the device's reply. A failed write, a failed read or no
        /// reply within the timeout gives a zeroed report.
        /// </summary>
        /// <param name="wait">Milliseconds to wait after the write before reading</param>
        public byte[] SendDataWithReturn(byte[] data, int wait)
        {
            lock (sendLock)
            {
                // A reply that came too late for an earlier request is not the answer to this one.
                while (replies.TryTake(out _)) { }

                if (!Write(data, wait))
                {
                    return new byte[bufferSize];
                }
                if (replies.TryTake(out byte[] reply, ReadTimeoutMs))
                {
                    return reply;
                }
                ErrorInformer.AddErrorMessage("No reply from device to request " + BitConverter.ToString(data, 0, Math.Min(data.Length, 4)));
                return new byte[bufferSize];
            }
        }

        /// <summary>
        /// Writes one report without waiting for a reply; true when the write succeeded.
        /// </summary>
        /// <param name="wait">Milliseconds to wait after the write</param>
        public bool SendDataNoRead(byte[] data, int wait)
        {
            lock (sendLock)
            {
                return Write(data, wait);
            }
        }

        /// <summary>
        /// True when nothing is queued and no dequeued action is still running. A closed DAO runs
        /// nothing more, so it has nothing pending.
        /// </summary>
        public bool IsQueueEmptyAndTasksDone()
        {
            lock (queueLock)
            {
                return closed || (!actionRunning && queue.IsEmpty);
            }
        }

        /// <summary>
        /// Stops the worker and closes both handles. Actions still queued are dropped.
        /// </summary>
        public void Close()
        {
            lock (queueLock)
            {
                closed = true;
            }
            lock (sendLock)
            {
                writeStream.Dispose();
                readStream.Dispose();
            }
        }

        private bool Write(byte[] data, int wait)
        {
            try
            {
                byte[] report = new byte[bufferSize];
                Array.Copy(data, report, Math.Min(data.Length, report.Length));
                writeStream.Write(report, 0, report.Length);
                writeStream.Flush();
            }
            catch (Exception e)
            {
                ErrorInformer.AddErrorMessage("Write to device failed: " + e.Message);
                return false;
            }
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
            return true;
        }

        private void ReadReports()
        {
            try
            {
                while (true)
                {
                    byte[] report = new byte[bufferSize];
                    int count = 0;
                    while (count < report.Length)
                    {
                        int read = readStream.Read(report, count, report.Length - count);
                        if (read == 0)
                        {
                            return;
                        }
                        count += read;
                    }
                    replies.Add(report);
                }
            }
            catch (Exception e)
            {
                if (!closed)
                {
                    ErrorInformer.AddErrorMessage("Read from device failed: " + e.Message);
                }
            }
            finally
            {
                // Later requests then get no reply at once instead of waiting for the timeout.
                replies.CompleteAdding();
            }
        }

        private void RunQueue()
        {
            while (true)
            {
                Action action;
                lock (queueLock)
                {
                    if (closed)
                    {
                        return;
                    }
                    actionRunning = queue.TryDequeue(out action);
                }
                if (action == null)
                {
                    Thread.Sleep(1);
                    continue;
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    ErrorInformer.AddException(e);
                }
                finally
                {
                    lock (queueLock)
                    {
                        actionRunning = false;
                    }
                }
            }
        }
    }
}
