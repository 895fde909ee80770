// The example host: it does the part of the native licence runtime (played by the stand-in in
// stubs/) that loads the dialogs, and no more. `reg` shows the registration dialog, `wait` the wait
// window.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using APMPGUI;

static class Program
{
    static unsafe int Main(string[] args)
    {
        TLSOwner* pLSOwner = Module1.NewOwner("Example Program", "https://www.example.com",
            "https://shop.example.com", "mailto:support@example.com", "https://facebook.example.com",
            "https://twitter.example.com", "https://www.example.com/privacy");

        if (args.Length > 0 && args[0] == "wait")
        {
            IntPtr pStatus = Marshal.AllocHGlobal(sizeof(uint));
            Marshal.WriteInt32(pStatus, 1); // esXLNoActivity
            WaitFrm waitFrm = new WaitFrm(pLSOwner, (uint*)pStatus);
            Module1.ReleaseOwner(pLSOwner); // the window holds its own reference
            if (!waitFrm.LSInitializeComponent())
                return 1;
            // The runtime finishes its work after a while; any status but 1 and 3 closes the window.
            new Thread(() => { Thread.Sleep(3000); Marshal.WriteInt32(pStatus, 2); }).Start();
            Application.Run(waitFrm);
            Console.WriteLine("Wait window closed");
            Marshal.FreeHGlobal(pStatus);
            return 0;
        }

        TLSErrHandler* pLSErrHandler = (TLSErrHandler*)Marshal.AllocHGlobal(sizeof(TLSErrHandler));
        GUIDlgInAppReg dlg = new GUIDlgInAppReg();
        dlg.m_pLSOwner = pLSOwner; // the dialog takes over the reference
        dlg.m_pProductID = (SByte*)Marshal.StringToHGlobalAnsi("EXAMPLE-PRODUCT");
        dlg.m_pUsrNam = (SByte*)Marshal.StringToHGlobalAnsi(Environment.UserName);
        dlg.m_pLSErrHandler = pLSErrHandler;
        if (!dlg.LSInitializeComponent())
            return 1;
        Console.WriteLine(dlg.ShowDialog());
        dlg.Dispose();
        Marshal.FreeHGlobal((IntPtr)pLSErrHandler);
        return 0;
    }
}
