/*
 * Checks that the native layout types marshal to fixed byte sizes, and that disposing a
 * TAPMLSCertItem clears its item pointer and can be repeated.
 */
using System;
using System.Runtime.InteropServices;
using APMRGUIx64;
using Xunit;

public unsafe class NativeTests
{
    [Fact]
    public void NativeLayoutsHaveTheirNativeSizes()
    {
        // tagRECT is four 4-byte integers, so 16 bytes; tagSIZE is two, so 8.
        Assert.Equal(16, Marshal.SizeOf(typeof(tagRECT)));
        Assert.Equal(8, Marshal.SizeOf(typeof(tagSIZE)));
        Assert.Equal(24, Marshal.SizeOf(typeof(tagSTGMEDIUM)));
        Assert.Equal(8, Marshal.SizeOf(typeof(tagSTGMEDIUM.Union)));
        Assert.Equal(56, Marshal.SizeOf(typeof(tagTEXTMETRICA)));
        Assert.Equal(60, Marshal.SizeOf(typeof(tagTEXTMETRICW)));
    }

    [Fact]
    public void CertItemDisposeFreesTheItemOnceAndClearsThePointer()
    {
        TAPMLSCertItem item = new TAPMLSCertItem();
        item.pLSCertItem = (TLSCertItem*)Marshal.AllocHGlobal(sizeof(TLSCertItem));
        item.Dispose();
        Assert.True(item.pLSCertItem == null);
        // The pointer is already null here, so this call must return without throwing.
        item.Dispose();
    }
}
