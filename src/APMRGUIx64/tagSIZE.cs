/*
 * Reserves a fixed 8-byte sequential block that exposes just one private int field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace APMRGUIx64
{
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct tagSIZE
    {
        private int data;
    }
}
