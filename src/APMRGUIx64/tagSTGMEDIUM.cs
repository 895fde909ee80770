/*
 * Reserves a 24-byte sequential block that holds a private long and a nested 8-byte union.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace APMRGUIx64
{
    [StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
    internal struct tagSTGMEDIUM
    {
        private long data;
        [StructLayout(LayoutKind.Explicit, Size = 8), NativeCppClass]
        internal struct Union
        {
            /// <summary>
            /// Offset zero overlays the union's whole 8 bytes.
            /// </summary>
            [FieldOffset(0)]
            private long value;
        }
    }
}
