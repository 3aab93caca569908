/*
 * Overlays one 4-byte value as an int, a float and its four bytes, so writing the bytes and
 * reading _ival or _fval reinterprets them in machine byte order.
 */
using System;
using System.Runtime.InteropServices;

namespace ProfiMonitor
{
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct UValue
    {
        [FieldOffset(0)]
        public Int32 _ival;
        [FieldOffset(0)]
        public Byte _b0;
        [FieldOffset(1)]
        public Byte _b1;
        [FieldOffset(2)]
        public Byte _b2;
        [FieldOffset(3)]
        public Byte _b3;
        [FieldOffset(0)]
        public float _fval;
    }

}
