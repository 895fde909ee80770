/*
 * Drives WaitFrm through a status word in unmanaged memory that the tests write and the window
 * reads while messages are pumped. Covers the window's width, how it reacts to status values,
 * which message it handles, and how the window and its message filters count their owner
 * references.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using APMPGUI;
using Xunit;

public unsafe class WaitWindowTests : IDisposable
{
    private readonly TLSOwner* owner = Host.NewOwner();
    /// <summary>
    /// Shared with the window by pointer; the window sees a new value only while messages are
    /// pumped.
    /// </summary>
    private readonly uint* status = (uint*)Marshal.AllocHGlobal(sizeof(uint));

    public void Dispose()
    {
        Module1.ReleaseOwner(owner);
        Marshal.FreeHGlobal((IntPtr)status);
    }

    /// <summary>Does the host's part: the status word starts at esXLNoActivity and the window is shown.</summary>
    private WaitFrm Open()
    {
        *status = 1;
        // The window takes its own reference on the owner.
        WaitFrm frm = new WaitFrm(owner, status);
        Assert.True(frm.LSInitializeComponent());
        frm.Show();
        // Gives the window time to lay out and read the status before the test checks it.
        Host.Pump(200);
        return frm;
    }

    [Fact]
    public void ANarrowLabelGivesTheMinimumWidthPlusBothPictures()
    {
        using (WaitFrm frm = Open())
        {
            // With a narrow label the width is 140 plus both picture widths.
            Assert.Equal(140 + frm.Controls.Find("pictureBoxLeft", true)[0].Width
                + frm.Controls.Find("pictureBoxRight", true)[0].Width, frm.Width);
        }
    }

    [Fact]
    public void AnyStatusButNoActivityClosesTheWindowAndAppNormalHidesIt()
    {
        WaitFrm frm = Open();
        Assert.True(frm.Visible);
        *status = 2;
        // Pumping lets the window read status 2; it then closes and is disposed.
        Host.Pump(300);
        Assert.True(frm.IsDisposed);

        frm = Open();
        *status = 3;
        // Status 3 only hides the window and sets its caption, so the test disposes it itself.
        Host.Pump(300);
        Assert.False(frm.IsDisposed);
        Assert.False(frm.Visible);
        Assert.Equal("closing...", frm.Text);
        frm.Dispose();
    }

    [Fact]
    public void TheWindowHandlesTheShowMessageOnly()
    {
        using (WaitFrm frm = Open())
        {
            // Message 2035 is reported as handled; WM_MOUSEMOVE (0x0200) is not.
            Assert.True(frm.OnMsgApp(Message.Create(IntPtr.Zero, 2035, IntPtr.Zero, IntPtr.Zero)));
            Assert.False(frm.OnMsgApp(Message.Create(IntPtr.Zero, 0x0200, IntPtr.Zero, IntPtr.Zero)));
        }
    }

    [Fact]
    public void FiltersSwallowTheShowMessageAndHoldOneOwnerReferenceUntilDisposed()
    {
        // Not shown, so the status word is never read here and only reference counts are checked.
        WaitFrm frm = new WaitFrm(owner, status);
        Assert.Equal(3, owner->RefCount); // the window's own and its registered filter's
        foreach (Func<IMessageFilter> create in new Func<IMessageFilter>[] { () => new LSPreMessage(owner, frm), () => new LSMessageFilter(owner, frm) })
        {
            IMessageFilter filter = create();
            // Each filter takes one reference of its own.
            Assert.Equal(4, owner->RefCount);
            Message show = Message.Create(IntPtr.Zero, 2035, IntPtr.Zero, IntPtr.Zero);
            Message other = Message.Create(IntPtr.Zero, 0x0200, IntPtr.Zero, IntPtr.Zero);
            Assert.True(filter.PreFilterMessage(ref show));
            Assert.False(filter.PreFilterMessage(ref other));
            ((IDisposable)filter).Dispose();
            ((IDisposable)filter).Dispose();
            // Two Dispose calls give back that single reference, back to 3.
            Assert.Equal(3, owner->RefCount);
        }
        frm.Dispose();
        frm.Dispose();
        // Disposing twice releases the window's reference and its filter's once, leaving only the
        // test's.
        Assert.Equal(1, owner->RefCount);
    }
}
