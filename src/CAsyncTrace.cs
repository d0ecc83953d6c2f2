/*
 * Moves trace output off the caller's thread: Enqueue formats a message and offers it to a bounded
 * queue, and a background thread started by the static constructor writes each entry with
 * Trace.TraceError. A flag in the logical call context turns queuing off, and the drain thread
 * sets it around each write so Enqueue calls made inside that write are skipped.
 */
#define TRACE

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using System.Security;
using System.Threading;

static class CAsyncTrace
{
    /// <summary>
    /// The capacity is 256, and TryAdd without a timeout returns false at once when the queue is
    /// full, so the message is dropped instead of blocking the caller.
    /// </summary>
    static BlockingCollection<string> s_pQueue = new BlockingCollection<string>(256);

    static CAsyncTrace()
    {
        Thread pThread = new Thread(MessageLoop);

        pThread.IsBackground = true;
        pThread.Name = "Weblog diagnostics";
        pThread.Start();
    }

    public static void Enqueue(string format, object value)
    {
        if (!SuppressDiagnosticTrace)
        {
            s_pQueue.TryAdd(String.Format(format, value));
        }
    }

    public static bool SuppressDiagnosticTrace
    {
        get
        {
            try
            {
                object pValue = CallContext.LogicalGetData("RegisterAndLog.SuppressDiagnosticTrace");
                if (pValue != null)
                {
                    return (bool)pValue;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        set
        {
            CallContext.LogicalSetData("RegisterAndLog.SuppressDiagnosticTrace", value);
        }
    }

    private static void MessageLoop()
    {
        foreach (String lpString in s_pQueue.GetConsumingEnumerable())
        {
            bool bIsSuppress = SuppressDiagnosticTrace;
            try
            {
                SuppressDiagnosticTrace = true;

                try
                {
                    Trace.TraceError("{0}", lpString);
                }
                catch
                {
                    continue;
                }
            }
            finally
            {
                SuppressDiagnosticTrace = bIsSuppress;
            }
        }
    }
}
