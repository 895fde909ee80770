/*
 * Reserves a fixed 16-byte sequential block whose only declared member is one private int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace APMRGUIx64
{
    [StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
    internal struct tagRECT
    {
        private int data;
    }
}
