/*
 * Reserves a 60-byte sequential block, four bytes wider than the tagTEXTMETRICA layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace APMRGUIx64
{
    [StructLayout(LayoutKind.Sequential, Size = 60), NativeCppClass, UnsafeValueType]
    internal struct tagTEXTMETRICW
    {
        private int data;
    }
}
