/*
 * Byte buffer contract: Read methods fill a ref argument, or for ReadBytes a caller-supplied
 * array, and return a success flag, while Write, Resize and Shift report nothing.
 */
using System;

namespace libjingle.Interfaces.talk_base
{
    public interface IByteBuffer
    {
        bool ReadUInt8(ref byte val);
        bool ReadUInt16(ref UInt16 val);
        bool ReadUInt32(ref UInt32 val);
        bool ReadString(ref string val, UInt32 len);
        bool ReadBytes(byte[] val, UInt32 len);

        void WriteUInt8(byte val);
        void WriteUInt16(UInt16 val);
        void WriteUInt32(UInt32 val);
        void WriteString(ref string val);
        void WriteBytes(byte[] val, UInt32 len);

        void Resize(UInt32 size);
        void Shift(UInt32 size);
    }
}
