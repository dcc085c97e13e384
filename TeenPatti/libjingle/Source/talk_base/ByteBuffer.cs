/*
 * Keeps bytes in a growable list. Writes append at the end, and a reader copies everything with
 * Data, then drops what it consumed with Shift, so the front is always the oldest unread byte.
 * Length and available both return the full count.
 */
using System.Collections.Generic;
using System.Text;

namespace libjingle.Source.talk_base
{
    // Bytes written at the end and read (Data, then Shift) from the front.
    public class ByteBuffer
    {
        private List<byte> bytes_ = new List<byte>();

        public ByteBuffer()
        {
        }

        public void WriteString(string val)
        {
            // The string is written as UTF-8 with no length prefix or terminator, so the reader
            // has to know where it ends.
            bytes_.AddRange(Encoding.UTF8.GetBytes(val));
        }

        public void WriteBytes(byte[] val, int len)
        {
            // A len larger than val.Length throws partway through, leaving the bytes before it
            // already added.
            for (int i = 0; i < len; i++)
            {
                bytes_.Add(val[i]);
            }
        }

        public int Length()
        {
            return bytes_.Count;
        }

        public int available()
        {
            return bytes_.Count;
        }

        public byte[] Data()
        {
            // ToArray returns a copy, so changing the returned array does not change the buffer.
            return bytes_.ToArray();
        }

        public void Shift(int size)
        {
            // RemoveRange throws if size is more than the bytes held.
            bytes_.RemoveRange(0, size);
        }
    }
}
