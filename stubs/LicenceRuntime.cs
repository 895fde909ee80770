// STAND-IN for the native licence runtime that loads these dialogs and hands them its objects by
// pointer. The runtime itself is not part of this project and is not rebuilt: this file gives its
// native types and the module functions (Module1) that the dialogs call, so that the dialogs build
// and run. The browser and the runtime's about box are not rebuilt either: GoToInternet and
// ShowAboutDialog write what they would open or show to standard output. The key check refuses
// every key.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

[StructLayout(LayoutKind.Sequential), NativeCppClass]
public unsafe struct TLSOwner
{
    public int RefCount;
    public SByte* ProgramName;
    public SByte* HomepageLink;
    public SByte* ShopLink;
    public SByte* SupportMail;
    public SByte* FacebookLink;
    public SByte* TwitterLink;
    public SByte* DSGVOLink;
}

[StructLayout(LayoutKind.Sequential, Size = 728), NativeCppClass, UnsafeValueType]
public struct TLSUserConfig
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 200), NativeCppClass, UnsafeValueType]
public struct TLSSkin
{
    private int data;
}

[StructLayout(LayoutKind.Sequential), NativeCppClass]
public struct TLSFile
{
    private int data;
}

[StructLayout(LayoutKind.Sequential), NativeCppClass]
public struct TLSErrHandler
{
    private int data;
}

[StructLayout(LayoutKind.Sequential), NativeCppClass]
public struct TLSCertItem
{
    private int data;
}

[StructLayout(LayoutKind.Sequential), NativeCppClass]
public struct TLSCertNode
{
    private int data;
}

[StructLayout(LayoutKind.Sequential), NativeCppClass]
public struct HWND__
{
    private int unused;
}

/// <summary>
/// The native functions of the runtime's module. Memory that the host hands in is taken from the
/// process heap (Marshal.AllocHGlobal, Marshal.StringToHGlobalAnsi) and given back there.
/// </summary>
public static unsafe class Module1
{
    /// <summary>
    /// Makes an owner holding one reference and copies of the given texts.
    /// </summary>
    public static TLSOwner* NewOwner(string programName, string homepageLink, string shopLink,
        string supportMail, string facebookLink, string twitterLink, string dsgvoLink)
    {
        TLSOwner* pLSOwner = (TLSOwner*)Marshal.AllocHGlobal(sizeof(TLSOwner));
        pLSOwner->RefCount = 1;
        pLSOwner->ProgramName = (SByte*)Marshal.StringToHGlobalAnsi(programName);
        pLSOwner->HomepageLink = (SByte*)Marshal.StringToHGlobalAnsi(homepageLink);
        pLSOwner->ShopLink = (SByte*)Marshal.StringToHGlobalAnsi(shopLink);
        pLSOwner->SupportMail = (SByte*)Marshal.StringToHGlobalAnsi(supportMail);
        pLSOwner->FacebookLink = (SByte*)Marshal.StringToHGlobalAnsi(facebookLink);
        pLSOwner->TwitterLink = (SByte*)Marshal.StringToHGlobalAnsi(twitterLink);
        pLSOwner->DSGVOLink = (SByte*)Marshal.StringToHGlobalAnsi(dsgvoLink);
        return pLSOwner;
    }

    public static void AddRefOwner(TLSOwner* pLSOwner)
    {
        pLSOwner->RefCount++;
    }

    /// <summary>
    /// Gives back one reference; the last one frees the owner and its texts.
    /// </summary>
    public static void ReleaseOwner(TLSOwner* pLSOwner)
    {
        if (--pLSOwner->RefCount > 0)
            return;
        ReleaseString(pLSOwner->ProgramName);
        ReleaseString(pLSOwner->HomepageLink);
        ReleaseString(pLSOwner->ShopLink);
        ReleaseString(pLSOwner->SupportMail);
        ReleaseString(pLSOwner->FacebookLink);
        ReleaseString(pLSOwner->TwitterLink);
        ReleaseString(pLSOwner->DSGVOLink);
        Marshal.FreeHGlobal((IntPtr)pLSOwner);
    }

    public static void ReleaseString(void* pString)
    {
        Marshal.FreeHGlobal((IntPtr)pString);
    }

    public static void ReleaseFile(TLSFile* pLSFile)
    {
        Marshal.FreeHGlobal((IntPtr)pLSFile);
    }

    public static void delete(void* pObject, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)pObject);
    }

    public static SByte* XLS_PROGRAM_NAME(TLSOwner* pLSOwner, void* pReserved)
    {
        return pLSOwner->ProgramName;
    }

    public static SByte* XLS_MAIL_Support(TLSOwner* pLSOwner, void* pReserved)
    {
        return pLSOwner->SupportMail;
    }

    public static SByte* XLS_TXT_HOMEPAGELINK(TLSOwner* pLSOwner)
    {
        return pLSOwner->HomepageLink;
    }

    public static SByte* XLS_TXT_SHOPLINK(TLSOwner* pLSOwner)
    {
        return pLSOwner->ShopLink;
    }

    public static SByte* XLS_TXT_FACEBOOKLINK(TLSOwner* pLSOwner)
    {
        return pLSOwner->FacebookLink;
    }

    public static SByte* XLS_TXT_TWITTERLINK(TLSOwner* pLSOwner)
    {
        return pLSOwner->TwitterLink;
    }

    public static SByte* XLS_TXT_DSGVOLINK(TLSOwner* pLSOwner)
    {
        return pLSOwner->DSGVOLink;
    }

    /// <summary>
    /// Stands for the browser: writes the address that it would open.
    /// </summary>
    public static void GoToInternet(TLSOwner* pLSOwner, SByte* pAddress, bool bReserved)
    {
        Console.WriteLine("GoToInternet: " + new string(pAddress));
    }

    /// <summary>
    /// Stands for the runtime's about box: writes the program name that it would show.
    /// </summary>
    public static void ShowAboutDialog(TLSOwner* pLSOwner, HWND__* hWndParent, SByte* pProgramName, bool bReserved)
    {
        Console.WriteLine("About: " + new string(pProgramName));
    }

    public static void Delay(uint dwMilliseconds)
    {
        Thread.Sleep((int)dwMilliseconds);
    }

    /// <summary>
    /// The stand-in accepts no key: each one is refused and the refusal reported through the error
    /// handler.
    /// </summary>
    public static bool CheckRegKey(TLSOwner* pLSOwner, SByte* pProductID, string key, TLSErrHandler* pLSErrHandler)
    {
        if (pLSErrHandler != null)
            Console.WriteLine("Error: key " + key + " for product " + new string(pProductID) + " refused");
        return false;
    }
}
