using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Source.XMLLite
{
    /// <summary>
    /// A pipe: Expat writes the bytes received into it, and the XmlReader on the parser thread reads
    /// them, waiting until some arrive or that thread stops (then it reads the end of the stream).
    /// </summary>
    public class MyInputStream : Stream
    {
        private TalkThread thread_;
        /// <summary>
        /// This list is both the buffer and the monitor that readers wait on. Write never blocks on
        /// size.
        /// </summary>
        private List<byte> bytes_ = new List<byte>();

        public MyInputStream(TalkThread thread)
        {
            thread_ = thread;
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// Blocks until bytes arrive. It returns 0, the end of stream, only when the buffer is
        /// empty and the thread is quitting, so buffered bytes are still delivered after quitting
        /// starts.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (bytes_)
            {
                while (bytes_.Count == 0)
                {
                    if (thread_.IsQuitting())
                    {
                        return 0;
                    }
                    // The 50 ms timeout lets the loop notice quitting, since only Write pulses the
                    // monitor.
                    Monitor.Wait(bytes_, 50);
                }
                // Less than asked for, so that the StreamReader above hands on what it has instead of reading on.
                int read = Math.Min(bytes_.Count, Math.Max(1, count - 1));
                // For example, a count of 4096 yields at most 4095 bytes, and a count of 1 still
                // yields 1.
                bytes_.CopyTo(0, buffer, offset, read);
                bytes_.RemoveRange(0, read);
                return read;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            lock (bytes_)
            {
                for (int i = 0; i < count; i++)
                {
                    bytes_.Add(buffer[offset + i]);
                }
                Monitor.PulseAll(bytes_);
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
    }
}
