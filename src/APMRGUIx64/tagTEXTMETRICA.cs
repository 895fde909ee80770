/*
 * Reserves a 56-byte sequential block, where Size fixes the width beyond its single int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace APMRGUIx64
{
    [StructLayout(LayoutKind.Sequential, Size = 56), UnsafeValueType, NativeCppClass]
    internal struct tagTEXTMETRICA
    {
        private int data;
    }
}
