/*
 * Drives GUIDlgInAppReg the way the host does and checks its behaviour through named controls and
 * through what Module1 writes to standard output. Each test gets its own owner and error handler.
 * Open adds one owner reference that the dialog gives back when it is disposed. Toolbar items are
 * found either on the toolbar or in its drop-down menu.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using APMPGUI;
using Xunit;

public unsafe class RegistrationDialogTests : IDisposable
{
    /// <summary>
    /// NewOwner starts the count at 1. This reference belongs to the test and is released in
    /// Dispose.
    /// </summary>
    private readonly TLSOwner* owner = Host.NewOwner();
    private readonly TLSErrHandler* errHandler = (TLSErrHandler*)Marshal.AllocHGlobal(sizeof(TLSErrHandler));

    public void Dispose()
    {
        // Runs after the test, once each dialog has released its own reference, so the count goes
        // from 1 to 0 and the owner and its texts are freed.
        Module1.ReleaseOwner(owner);
        Marshal.FreeHGlobal((IntPtr)errHandler);
    }

    /// <summary>Does the host's part: hands the dialog a reference on the owner and its strings, and shows it.</summary>
    private GUIDlgInAppReg Open()
    {
        GUIDlgInAppReg dlg = new GUIDlgInAppReg();
        // The dialog releases one reference when disposed, so one is added first: the count goes 1
        // to 2. Without it, the dialog's release would free an owner the test still reads.
        Module1.AddRefOwner(owner);
        dlg.m_pLSOwner = owner;
        dlg.m_pProductID = (SByte*)Marshal.StringToHGlobalAnsi("PRODUCT-1");
        dlg.m_pUsrNam = (SByte*)Marshal.StringToHGlobalAnsi("user");
        dlg.m_pLSErrHandler = errHandler;
        // Initialization must succeed before the dialog is shown.
        Assert.True(dlg.LSInitializeComponent());
        dlg.Show();
        // Lets the shown dialog process its queued messages before the test touches its controls.
        Host.Pump(100);
        return dlg;
    }

    private static T Find<T>(Form dlg, string name) where T : Control
    {
        // Searches nested controls too. If no control has the name, indexing the empty array
        // throws and the test fails.
        return (T)dlg.Controls.Find(name, true)[0];
    }

    private static ToolStripItem Item(Form dlg, string name)
    {
        ToolStrip strip = Find<ToolStrip>(dlg, "toolStripTools");
        // Items[name] gives null for an item that is not directly on the toolbar, so the lookup
        // falls back to the drop-down menu's items.
        return strip.Items[name] ?? ((ToolStripDropDownButton)strip.Items["toolStripDropDownMenu"]).DropDownItems[name];
    }

    [Fact]
    public void KeyBoxEnablesRegisterOnlyWhileItHoldsTextAndUpperCasesIt()
    {
        using (GUIDlgInAppReg dlg = Open())
        {
            TextBox edtKey = Find<TextBox>(dlg, "edtKey");
            Button btnReg = Find<Button>(dlg, "btnReg");
            Assert.False(btnReg.Enabled);
            // Each character is sent as WM_CHAR (0x0102) straight into the box's WndProc, so its
            // key handling runs. Setting Text would skip that handling. Typing "ab-12" must leave
            // "AB-12".
            foreach (char typed in "ab-12") // typed as the window system hands it on (WM_CHAR)
                typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edtKey,
                    new object[] { Message.Create(edtKey.Handle, 0x0102, (IntPtr)typed, IntPtr.Zero) });
            Assert.True(btnReg.Enabled);
            Assert.Equal("AB-12", edtKey.Text);
            // An empty box must disable Register again.
            edtKey.Text = "";
            Assert.False(btnReg.Enabled);
        }
    }

    [Fact]
    public void RegisterHandsTheKeyToTheRuntimeAndStaysOpenWhenRefused()
    {
        using (GUIDlgInAppReg dlg = Open())
        {
            Find<TextBox>(dlg, "edtKey").Text = "KEY-1";
            // Module1.CheckRegKey writes the refusal and returns false. The output is captured
            // only around the click.
            string output = Host.Output(() => Find<Button>(dlg, "btnReg").PerformClick());
            Assert.Contains("key KEY-1 for product PRODUCT-1 refused", output);
            // A refused key leaves the dialog open with no OK result.
            Assert.True(dlg.Visible);
            Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
        }
    }

    [Fact]
    public void LinksSupportAndAboutReachTheRuntimeWithTheOwnersTexts()
    {
        using (GUIDlgInAppReg dlg = Open())
        {
            string output = Host.Output(() =>
            {
                Find<Button>(dlg, "btnShop").PerformClick();
                Find<Button>(dlg, "btnSupport").PerformClick();
                // A LinkLabel has no PerformClick, so its protected OnClick is raised instead.
                Host.Raise(Find<LinkLabel>(dlg, "linkHomepage"), "OnClick", EventArgs.Empty);
                foreach (string name in new[] { "btnFacebook", "btnTwitter", "tbbtnSupport", "tbbtnAbout", "tbbtnDSGVO", "btnInfo" })
                    Item(dlg, name).PerformClick();
            });
            // Lines appear in click order. Both support entries go to the support mail, and both
            // About and Info show the program name. RemoveEmptyEntries drops the empty piece after
            // the last newline.
            Assert.Equal(new[] { "GoToInternet: shop-link", "GoToInternet: support-mail", "GoToInternet: home-link",
                "GoToInternet: facebook-link", "GoToInternet: twitter-link", "GoToInternet: support-mail",
                "About: Test Program", "GoToInternet: privacy-link", "About: Test Program" },
                output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }
    }

    [Fact]
    public void CancelAndTheCloseButtonCloseTheDialog()
    {
        // No using block: closing a dialog shown with Show disposes it, and that is what the test
        // asserts.
        GUIDlgInAppReg dlg = Open();
        Find<Button>(dlg, "btnCancel").PerformClick();
        Assert.True(dlg.IsDisposed);
        dlg = Open();
        Item(dlg, "btnClose").PerformClick();
        Assert.True(dlg.IsDisposed);
    }

    [Fact]
    public void LeftButtonDragOnTheHeaderMovesTheDialogUntilItIsDeactivated()
    {
        using (GUIDlgInAppReg dlg = Open())
        {
            Panel header = Find<Panel>(dlg, "pnlInfoHeader");
            System.Drawing.Point start = dlg.Location;
            // Movement before any button press must not move the dialog.
            Host.Raise(header, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 30, 30, 0));
            Assert.Equal(start, dlg.Location);
            Host.Raise(header, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            // Press at (10,10), move to (15,18): the dialog shifts by (5,8).
            Host.Raise(header, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 15, 18, 0));
            Assert.Equal(new System.Drawing.Point(start.X + 5, start.Y + 8), dlg.Location);
            // Deactivation ends the drag, so the next move changes nothing.
            Host.Raise(dlg, "OnDeactivate", EventArgs.Empty);
            Host.Raise(header, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 30, 30, 0));
            Assert.Equal(new System.Drawing.Point(start.X + 5, start.Y + 8), dlg.Location);
        }
    }

    [Fact]
    public void DisposeFreesWhatTheHostHandedInOnceAndClearsTheFields()
    {
        GUIDlgInAppReg dlg = Open();
        // Blocks from the process heap that Dispose must also release and clear.
        dlg.m_pLSFile = (TLSFile*)Marshal.AllocHGlobal(sizeof(TLSFile));
        dlg.m_pLSUserConfig = (TLSUserConfig*)Marshal.AllocHGlobal(sizeof(TLSUserConfig));
        dlg.m_pLSSkin = (TLSSkin*)Marshal.AllocHGlobal(sizeof(TLSSkin));
        // The test's reference plus the dialog's.
        Assert.Equal(2, owner->RefCount);
        dlg.Dispose();
        // A second Dispose must not release again, so the count stays at 1.
        dlg.Dispose();
        Assert.Equal(1, owner->RefCount);
        Assert.True(dlg.m_pLSOwner == null && dlg.m_pProductID == null && dlg.m_pUsrNam == null);
        Assert.True(dlg.m_pLSFile == null && dlg.m_pLSUserConfig == null && dlg.m_pLSSkin == null);
    }
}
