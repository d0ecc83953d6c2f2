// Stand-in for the native weblog SDK that the real product loads (its legacy and new weblog DLLs and
// their IWebLog and IWebLogNew objects), which sends to Google Analytics, UET, the big-data server
// and the feedback server. None of them can be had here: this stand-in is loaded with the sink file
// that the monitor config names and delivers each item by appending one line to it, tab-separated:
// the channel, the measurement id where there is one, then the payload. A send returns 0 when the
// line was written and 1 when it could not be.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// A loaded weblog SDK; holds the sink path through a GC handle.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct HINSTANCE__
{
    private static readonly object s_sinkLock = new object();
    private IntPtr m_sink;

    public static HINSTANCE__* LoadLibrary(string sink)
    {
        HINSTANCE__* module = (HINSTANCE__*)Marshal.AllocHGlobal(sizeof(HINSTANCE__));
        module->m_sink = GCHandle.ToIntPtr(GCHandle.Alloc(sink));
        return module;
    }

    public static void FreeLibrary(HINSTANCE__* module)
    {
        GCHandle.FromIntPtr(module->m_sink).Free();
        Marshal.FreeHGlobal((IntPtr)module);
    }

    public string Sink
    {
        get { return (string)GCHandle.FromIntPtr(m_sink).Target; }
    }

    public int Deliver(string channel, string id, string payload)
    {
        string line = id == null ? channel + "\t" + payload : channel + "\t" + id + "\t" + payload;
        try
        {
            lock (s_sinkLock)
            {
                File.AppendAllText(Sink, line + Environment.NewLine);
            }
            return 0;
        }
        catch (IOException)
        {
            return 1;
        }
        catch (UnauthorizedAccessException)
        {
            return 1;
        }
    }
}

/// <summary>
/// The legacy weblog: GA4 hits, UET events and feedback uploads.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct IWebLog
{
    private HINSTANCE__* m_module;

    public static IWebLog* Create(HINSTANCE__* module)
    {
        IWebLog* webLog = (IWebLog*)Marshal.AllocHGlobal(sizeof(IWebLog));
        webLog->m_module = module;
        return webLog;
    }

    public static void Release(IWebLog* webLog)
    {
        Marshal.FreeHGlobal((IntPtr)webLog);
    }

    public int SendGa4(string measurementId, string hit)
    {
        return m_module->Deliver("ga4", measurementId, hit);
    }

    public int SendUet(string uetEvent)
    {
        return m_module->Deliver("uet", null, uetEvent);
    }

    /// <summary>
    /// Copies the local file to the remote path under the "uploads" folder beside the sink.
    /// </summary>
    public int UploadFile(int pid, string sender, string name, string remoteFolder, string local, bool heavy)
    {
        if (!File.Exists(local))
        {
            return 1;
        }
        string remotePath = string.IsNullOrEmpty(remoteFolder) ? name : remoteFolder + "/" + name;
        string target = Path.Combine(Path.GetDirectoryName(m_module->Sink), "uploads", remotePath);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(local, target, true);
        }
        catch (IOException)
        {
            return 1;
        }
        catch (UnauthorizedAccessException)
        {
            return 1;
        }
        long size = new FileInfo(target).Length;
        return m_module->Deliver("file", null, "pid=" + pid + "&sender=" + sender + "&path=" + remotePath + "&size=" + size + "&heavy=" + (heavy ? "1" : "0"));
    }
}

/// <summary>
/// The new weblog: big-data events and user state.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct IWebLogNew
{
    private HINSTANCE__* m_module;

    public static IWebLogNew* Create(HINSTANCE__* module)
    {
        IWebLogNew* webLog = (IWebLogNew*)Marshal.AllocHGlobal(sizeof(IWebLogNew));
        webLog->m_module = module;
        return webLog;
    }

    public static void Release(IWebLogNew* webLog)
    {
        Marshal.FreeHGlobal((IntPtr)webLog);
    }

    public int SendData(string data)
    {
        return m_module->Deliver("data", null, data);
    }

    public int UpdateInfo(string fields)
    {
        return m_module->Deliver("user", null, fields);
    }
}
