using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the tests need of the host's part: an owner, pumping and reading standard output.</summary>
static unsafe class Host
{
    public static TLSOwner* NewOwner()
    {
        return Module1.NewOwner("Test Program", "home-link", "shop-link", "support-mail",
            "facebook-link", "twitter-link", "privacy-link");
    }

    public static void Pump(int milliseconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        do { Application.DoEvents(); Thread.Sleep(5); } while (watch.ElapsedMilliseconds < milliseconds);
    }

    public static string Output(Action action)
    {
        StringWriter writer = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }

    /// <summary>Raises a protected event method such as OnMouseDown, as the window system would.</summary>
    public static void Raise(object target, string method, EventArgs e)
    {
        target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { e });
    }
}
