/*
 * Drives each public reporting call of the weblog wrapper once with fixed sample arguments and
 * prints what each returns. It then uploads the file named by the first command-line argument
 * through FeedBack. The monitor config beside the program must be named before Instance() builds
 * the shared wrapper, and that wrapper serves every later call, including the upload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DllWrapper.FeedBack;
using DllWrapper.Weblog;

/// <summary>
/// Calls each public job once, as a product does, with the sample monitor config beside the program,
/// and uploads the file named on the command line.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        // Sends Trace output to the console so the wrapper's diagnostics appear beside the printed
        // results.
        Trace.Listeners.Add(new ConsoleTraceListener());
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        // This must come before Instance(), because Instance() builds the singleton from whatever
        // config was named last.
        WeblogWrapper.InitWithMonitorProcess(Path.Combine(folder, "monitor.config"), new Version(1, 0));
        WeblogWrapper weblog = WeblogWrapper.Instance();
        Dictionary<string, string> common = new Dictionary<string, string> { { "os", "linux" } };
        Dictionary<string, string> labels = new Dictionary<string, string> { { "format", "pdf" }, { "pages", "3" } };

        // The fifth argument is a raw dimension string starting with '&'. The tests show its
        // ep.cd1 field carried into the GA4 hit.
        Console.WriteLine("GAReport (default id): " + weblog.GAReport(1, "menu", "open", "recent", "&ep.cd1=example", common, "user"));
        Console.WriteLine("GAReport (explicit id): " + weblog.GAReport("G-EXPLICIT01", 1, "menu", "save", "as", null, common, "user"));
        Console.WriteLine("GAReportAsyn: " + weblog.GAReportAsyn(1, "menu", "close", "window", null, common, "user"));
        Console.WriteLine("MultiLabelGAReport: " + weblog.MultiLabelGAReport(1, "export", "done", labels, null, common, "user"));
        Console.WriteLine("CoreFuncReport: " + weblog.CoreFuncReport(1, "convert", "start", 1, "convert", "begin", labels, "ok", null, common, "user"));
        weblog.UpdateLoginState(true);
        Console.WriteLine("UpdateLoginState: called");
        weblog.UpdateCrackedState(false);
        Console.WriteLine("UpdateCrackedState: called");
        Console.WriteLine("GABufferTotal: " + weblog.GABufferTotal());
        // The tests pass the same -1 and expect every queued asynchronous report to be delivered
        // before this returns true.
        Console.WriteLine("TerminateGAThread: " + weblog.TerminateGAThread(-1));
        // The program needs a path as its first argument; without one, args[0] throws. The file's
        // own name becomes the remote name.
        Console.WriteLine("FeedBack.ReportFile: " + FeedBack.ReportFile(1, Path.GetFileName(args[0]), "example", args[0]));
        Console.WriteLine("RegisterWrapperSingleton.Instance: " + RegisterWrapperSingleton.Instance());
        // Only prints this path; nothing in the program reads or checks the sink.
        Console.WriteLine("Sink: " + Path.Combine(folder, "weblog-sink.txt"));
    }
}
