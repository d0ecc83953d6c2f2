/*
 * Holds a native IWebLog pointer, plus an id, product name and version that Init stores, and
 * implements IReport; each of the three report methods returns 0 without using its arguments. The
 * only constructor is marked Obsolete with error set, so any call to it fails to compile.
 * Dispose(true) nulls the stored pointer and suppresses finalization; the pointer is never
 * dereferenced here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DllWrapper.Weblog
{
  internal partial class GAReport : IReport, IDisposable
  {
    private unsafe IWebLog* m_pWebLog;
    private string m_gaid;
    private string m_productName;
    private string m_productVersion;

    [Obsolete("GA3已经弃用", true)]
    public unsafe GAReport(IWebLog* pWebLog)
    {
      this.m_pWebLog = pWebLog;
    }

    private unsafe void ReleaseWebLog()
    {
      if (this.m_pWebLog == null)
        return;
      this.m_pWebLog = null;
    }

    public void Init(string gaid, string product_name, string product_version)
    {
      this.m_gaid = gaid;
      this.m_productName = product_name;
      this.m_productVersion = product_version;
    }

    public virtual int Report(int pid, string category, string action, Dictionary<string, string> labels, string dimension, string account)
    {
      return 0;
    }

    public virtual int Report(int pid, string category, string action, string result_lable, string dimension, string account)
    {
      return 0;
    }

    public virtual int CoreFuncProcessReport(int pid, string coreFuncName, string eventType, int stepNum, string category, string action, Dictionary<string, string> labels, string dimension, string account)
    {
      return 0;
    }

    /// <summary>
    /// Passing false does nothing, so only the explicit Dispose path clears the pointer.
    /// </summary>
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        if (this.m_pWebLog == null)
          return;
        this.m_pWebLog = null;
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
  }
}
