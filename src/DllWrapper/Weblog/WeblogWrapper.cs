/*
 * Sends each report to two outlets on two long-running workers. One is a GA4 hit through the
 * legacy weblog, followed by a UET report; the other is a URL-encoded record through the new
 * weblog. ReportInternal snapshots the arguments into a GAInfo, adds it to both queues under the
 * lifecycle lock, and then either returns at once or waits for both workers' results.
 * InitWithMonitorProcess must be called before the first Instance(), since the constructor reads
 * the static config path and version. Login and cracked state are held until the data worker first
 * runs and are then sent through UpdateInfo.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DllWrapper.Weblog
{
    public unsafe partial class WeblogWrapper : IDisposable
    {
        private IWebLog* m_pLegacyWebLog;
        private IWebLogNew* m_pNewWebLog;
        private HINSTANCE__* m_hLegacySdk;
        private HINSTANCE__* m_hNewSdk;
        /// <summary>
        /// 0 when the file was read and the SDK loaded, 1 when the file was unreadable, 2 when
        /// there was no sink; GA4 reports are built only while this is 0.
        /// </summary>
        private int m_nConfigResult;
        private int m_nMainPid;
        /// <summary>
        /// Set by the first SendBigData; from then on, state updates are sent immediately instead
        /// of being held.
        /// </summary>
        private bool m_bNewInitialized;
        private bool m_bInitRequested;
        private int m_nClientType;
        private int m_nSubPid;
        private string m_initEmail;
        private string m_initPhone;
        private string m_initUserId;
        /// <summary>
        /// The *Pending flags mark values not yet accepted by the new weblog and stay true until
        /// UpdateInfo returns 0.
        /// </summary>
        private bool m_bHaveLoginState;
        private bool m_bLoginState;
        private bool m_bLoginStatePending;
        private bool m_bHaveCrackedState;
        private bool m_bCrackedState;
        private bool m_bCrackedStatePending;
        /// <summary>
        /// Set once by TerminateGAThread; after that, ReportInternal queues nothing.
        /// </summary>
        private bool m_bStopped;
        private bool m_bDisposed;
        /// <summary>
        /// Counts items added to the GA queue and not yet sent; it is changed only through
        /// Interlocked, and GABufferTotal reads it.
        /// </summary>
        private int m_nGaPending;
        private string m_productName;
        private string m_productVersion;
        private string m_defaultGa4Id;
        private UETReport m_pUetReport;
        /// <summary>
        /// m_gaLock guards the report cache, m_dataLock guards the new-weblog state and native
        /// release, and m_lifecycleLock guards the stop flags together with queue additions, so
        /// nothing is added after CompleteAdding.
        /// </summary>
        private object m_gaLock;
        private object m_dataLock;
        private object m_lifecycleLock;
        private BlockingCollection<GAInfo> m_gaQueue;
        private BlockingCollection<GAInfo> m_dataQueue;
        private Task m_gaTask;
        private Task m_dataTask;
        /// <summary>
        /// One GA4Report per measurement id, created on first use.
        /// </summary>
        private Dictionary<string, GA4Report> m_gaReports;
        private static WeblogWrapper s_singleton;
        /// <summary>
        /// Set by InitWithMonitorProcess and read only when the singleton is built.
        /// </summary>
        private static string s_monitorConfig = string.Empty;
        private static Version s_monitorVersion = null;
        private static object s_instanceLock = new object();

        /// <summary>
        /// Reads the monitor config that InitWithMonitorProcess named, loads the weblog SDK from it
        /// and starts both workers.
        /// </summary>
        internal WeblogWrapper()
        {
            m_gaLock = new object();
            m_dataLock = new object();
            m_lifecycleLock = new object();
            m_gaQueue = new BlockingCollection<GAInfo>();
            m_dataQueue = new BlockingCollection<GAInfo>();
            m_gaReports = new Dictionary<string, GA4Report>();
            // A null version leaves the product version empty.
            m_productVersion = s_monitorVersion == null ? string.Empty : s_monitorVersion.ToString();
            // On failure, the SDK pointers stay null, but both workers still start; their sends
            // then return -1.
            m_nConfigResult = LoadMonitorConfig(s_monitorConfig);
            Module1.cxt("Monitor config", m_nConfigResult);
            // UETReport receives the legacy weblog as loaded just above, which is null if the
            // config failed.
            m_pUetReport = new UETReport(m_pLegacyWebLog);
            // LongRunning gives each loop its own thread, since GetConsumingEnumerable blocks
            // until an item arrives or adding completes.
            m_gaTask = Task.Factory.StartNew(GaMessageLoop, TaskCreationOptions.LongRunning);
            m_dataTask = Task.Factory.StartNew(DataMessageLoop, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// The finalizer does not stop the workers; it only releases native resources.
        /// </summary>
        ~WeblogWrapper()
        {
            Dispose(false);
        }

        public static WeblogWrapper Instance()
        {
            // The lock keeps one wrapper per process even when first calls race; later
            // InitWithMonitorProcess calls don't affect a wrapper that already exists.
            lock (s_instanceLock)
            {
                if (s_singleton == null)
                {
                    s_singleton = new WeblogWrapper();
                }
                return s_singleton;
            }
        }

        private void StopAndRelease()
        {
            // -1 waits without limit for both workers to drain their queues before the native
            // objects they use are released.
            TerminateGAThread(-1L);
            dhm();
        }

        public static void InitWithMonitorProcess(string configPath, Version ver)
        {
            s_monitorConfig = configPath;
            s_monitorVersion = ver;
        }

        /// <summary>
        /// Overloads without "Asyn" pass use_synchronous as true and block until both workers
        /// finish; the Asyn ones return after queueing.
        /// </summary>
        public int GAReport(string ga4_id, int pid, string category, string action, string result_lable, string dimension, Dictionary<string, string> commonFields, string account)
        {
            return ReportInternal(pid, category, action, result_lable, "event", string.Empty, 0, null, dimension, commonFields, account, ga4_id, false, true);
        }

        /// <summary>
        /// Overloads without ga4_id use the config's ga4_id, and GetGa4Report falls back to it
        /// again for a null or empty id.
        /// </summary>
        public int GAReport(int pid, string category, string action, string result_lable, string dimension, Dictionary<string, string> commonFields, string account)
        {
            return ReportInternal(pid, category, action, result_lable, "event", string.Empty, 0, null, dimension, commonFields, account, m_defaultGa4Id, false, true);
        }

        public int GAReportAsyn(string ga4_id, int pid, string category, string action, string result_lable, string dimension, Dictionary<string, string> commonFields, string account)
        {
            return ReportInternal(pid, category, action, result_lable, "event", string.Empty, 0, null, dimension, commonFields, account, ga4_id, false, false);
        }

        public int GAReportAsyn(int pid, string category, string action, string result_lable, string dimension, Dictionary<string, string> commonFields, string account)
        {
            return ReportInternal(pid, category, action, result_lable, "event", string.Empty, 0, null, dimension, commonFields, account, m_defaultGa4Id, false, false);
        }

        /// <summary>
        /// The result label is empty, and the labels dictionary makes SendGa4 take the multi-label
        /// path.
        /// </summary>
        public int MultiLabelGAReport(int pid, string category, string action, Dictionary<string, string> labels, string dimension, Dictionary<string, string> commonFields, string account)
        {
            return ReportInternal(pid, category, action, string.Empty, "event", string.Empty, 0, labels, dimension, commonFields, account, m_defaultGa4Id, false, true);
        }

        public int MultiLabelGAReportAsyn(int pid, string category, string action, Dictionary<string, string> labels, string dimension, Dictionary<string, string> commonFields, string account)
        {
            return ReportInternal(pid, category, action, string.Empty, "event", string.Empty, 0, labels, dimension, commonFields, account, m_defaultGa4Id, false, false);
        }

        public int CoreFuncReport(int pid, string core_func_name, string event_type, int step_num, string category, string action, Dictionary<string, string> labels, string result_lable, string dimension, Dictionary<string, string> commonFields, string account)
        {
            return ReportInternal(pid, category, action, result_lable, event_type, core_func_name, step_num, labels, dimension, commonFields, account, m_defaultGa4Id, true, true);
        }

        public int CoreFuncReportAsyn(int pid, string core_func_name, string event_type, int step_num, string category, string action, Dictionary<string, string> labels, string result_lable, string dimension, Dictionary<string, string> commonFields, string account)
        {
            return ReportInternal(pid, category, action, result_lable, event_type, core_func_name, step_num, labels, dimension, commonFields, account, m_defaultGa4Id, true, false);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool TerminateGAThread(long time_out)
        {
            // Only the first call completes the queues; later calls just wait again. Items already
            // queued are still processed.
            lock (m_lifecycleLock)
            {
                if (!m_bStopped)
                {
                    m_bStopped = true;
                    m_gaQueue.CompleteAdding();
                    m_dataQueue.CompleteAdding();
                }
            }
            int timeout;
            // A negative timeout waits forever, and larger values are clamped, so 5,000,000,000 ms
            // waits int.MaxValue ms; false means a worker was still running when time ran out.
            if (time_out < 0L)
            {
                timeout = -1;
            }
            else
            {
                timeout = (int)Math.Min(time_out, int.MaxValue);
            }
            Task[] tasks = new Task[] { m_gaTask, m_dataTask };
            return Task.WaitAll(tasks, timeout);
        }

        public void UpdateLoginState([MarshalAs(UnmanagedType.U1)] bool is_login)
        {
            // Held under m_dataLock so this can't interleave with the first SendBigData deciding
            // initialization; before that point, the value only waits as pending.
            lock (m_dataLock)
            {
                m_bHaveLoginState = true;
                m_bLoginState = is_login;
                m_bLoginStatePending = true;
                if (m_bNewInitialized)
                {
                    // The result is only traced; a failed send stays pending for the next update
                    // or initialization.
                    Module1.cxt("Login update", ApplyPendingState());
                }
            }
        }

        public void UpdateCrackedState([MarshalAs(UnmanagedType.U1)] bool cracked)
        {
            lock (m_dataLock)
            {
                m_bHaveCrackedState = true;
                m_bCrackedState = cracked;
                m_bCrackedStatePending = true;
                if (m_bNewInitialized)
                {
                    Module1.cxt("Cracked update", ApplyPendingState());
                }
            }
        }

        public int GABufferTotal()
        {
            // A CompareExchange with equal values works as an atomic read.
            return Interlocked.CompareExchange(ref m_nGaPending, 0, 0);
        }

        private int ReportInternal(int pid, string category, string action, string result_lable, string event_type, string core_func_name, int step_num, Dictionary<string, string> labels, string dimension, Dictionary<string, string> commonFields, string account, string ga4_id, [MarshalAs(UnmanagedType.U1)] bool is_core_func, [MarshalAs(UnmanagedType.U1)] bool use_synchronous)
        {
            GAInfo info = new GAInfo();
            info.Pid = pid;
            info.GA4ID = ga4_id;
            info.Category = category;
            info.Action = action;
            info.Lable = result_lable;
            info.EventType = event_type;
            info.CoreFuncName = core_func_name;
            info.CoreFuncStep = step_num;
            info.IsCoreFunc = is_core_func;
            // A null dimension becomes empty.
            info.Dimension = dimension == null ? string.Empty : dimension;
            info.Account = account;
            info.UseSynchronous = use_synchronous;
            // The reporting thread's trace suppression is captured here, and each worker reapplies
            // it around this item.
            info.SuppressDiagnosticTrace = CAsyncTrace.SuppressDiagnosticTrace;
            // Copies are taken so the caller may change its dictionaries once the call returns.
            Dictionary<string, string> labelCopy = labels == null ? null : new Dictionary<string, string>(labels);
            info.Lables = labelCopy;
            // Core-function reports always carry a label dictionary, and a non-empty result label
            // is stored under both event_label and ts_label.
            if (is_core_func)
            {
                if (labelCopy == null)
                {
                    info.Lables = new Dictionary<string, string>();
                }
                if (!string.IsNullOrEmpty(result_lable))
                {
                    info.Lables["event_label"] = result_lable;
                    info.Lables["ts_label"] = result_lable;
                }
            }
            int result = 0;
            try
            {
                // If copying fails, bit 2 is set, the item skips the data queue and its data
                // result is preset to -1, so a synchronous wait still ends.
                info.CommonFields = commonFields == null ? null : new Dictionary<string, string>(commonFields);
            }
            catch (Exception ex)
            {
                Module1.cxs("Big data snapshot failed: {0}", ex.Message);
                result = 2;
                info.DataCompletion.SetResult(-1);
            }
            lock (m_lifecycleLock)
            {
                // Once stopped or disposed, 3 is returned with nothing queued or counted, so no
                // caller waits on results that never come.
                if (m_bStopped || m_bDisposed)
                {
                    return 3;
                }
                // Counted before the add, so the GA worker's decrement can't come first.
                Interlocked.Increment(ref m_nGaPending);
                m_gaQueue.Add(info);
                if ((result & 2) == 0)
                {
                    m_dataQueue.Add(info);
                }
            }
            // Async calls return 0, or 2 if the snapshot failed; the send results are only traced.
            if (!use_synchronous)
            {
                return result;
            }
            // Blocks until both workers have set their results. Bit 1 means the GA send failed and
            // bit 2 the data send; GA 0 and data -1 give 2.
            int gaResult = info.GaCompletion.Task.Result;
            int dataResult = info.DataCompletion.Task.Result;
            return (dataResult != 0 ? 2 : 0) | (gaResult != 0 ? 1 : 0);
        }

        private void GaMessageLoop()
        {
            foreach (GAInfo info in m_gaQueue.GetConsumingEnumerable())
            {
                // Each item runs under the suppression captured from its reporting thread, and the
                // worker's own setting is restored afterwards.
                bool previousSuppress = CAsyncTrace.SuppressDiagnosticTrace;
                CAsyncTrace.SuppressDiagnosticTrace = info.SuppressDiagnosticTrace;
                try
                {
                    int result = SendGa4(info);
                    // Synchronous items are tried once to keep the caller's wait short; async
                    // items get up to three back-to-back tries.
                    if (!info.UseSynchronous)
                    {
                        int attempt = 1;
                        while (result != 0 && attempt < 3)
                        {
                            result = SendGa4(info);
                            attempt++;
                        }
                    }
                    Module1.cxt("GA4", result);
                    // Decremented before completion, so a synchronous caller that has returned
                    // sees a count without its item.
                    Interlocked.Decrement(ref m_nGaPending);
                    info.GaCompletion.SetResult(result);
                    // UET runs after the GA result is set, so a synchronous caller doesn't wait
                    // for it.
                    SendUet(info);
                }
                finally
                {
                    CAsyncTrace.SuppressDiagnosticTrace = previousSuppress;
                }
            }
        }

        private void DataMessageLoop()
        {
            foreach (GAInfo info in m_dataQueue.GetConsumingEnumerable())
            {
                bool previousSuppress = CAsyncTrace.SuppressDiagnosticTrace;
                CAsyncTrace.SuppressDiagnosticTrace = info.SuppressDiagnosticTrace;
                try
                {
                    bool stopRetry = false;
                    int result = SendBigData(info, ref stopRetry);
                    int attempt = 1;
                    // Up to three attempts, pausing 250 ms and then 500 ms; stopRetry ends early
                    // when there is no new weblog.
                    while (result != 0 && !stopRetry && attempt < 3)
                    {
                        Thread.Sleep(attempt * 250);
                        result = SendBigData(info, ref stopRetry);
                        attempt++;
                    }
                    Module1.cxt("Big data", result);
                    info.DataCompletion.SetResult(result);
                }
                finally
                {
                    CAsyncTrace.SuppressDiagnosticTrace = previousSuppress;
                }
            }
        }

        private int ApplyPendingState()
        {
            // With nothing pending, nothing is sent and 0 is returned.
            if (!m_bLoginStatePending && !m_bCrackedStatePending)
            {
                return 0;
            }
            Dictionary<string, string> fields = new Dictionary<string, string>();
            if (m_bLoginStatePending)
            {
                // Both login fields take the login value.
                fields["is_login"] = m_bLoginState ? "1" : "0";
                fields["is_vip"] = m_bLoginState ? "1" : "0";
            }
            if (m_bCrackedStatePending)
            {
                fields["is_cracked"] = m_bCrackedState ? "1" : "0";
            }
            int result = UpdateInfo(fields);
            // The pending flags clear only on success, and both clear together because both went
            // in the same update.
            if (result == 0)
            {
                m_bLoginStatePending = false;
                m_bCrackedStatePending = false;
            }
            return result;
        }

        private GA4Report GetGa4Report(string ga4_id)
        {
            // An empty id falls back to the config's; without an id, a legacy weblog or a good
            // config, null is returned and SendGa4 gives -1.
            if (string.IsNullOrEmpty(ga4_id))
            {
                ga4_id = m_defaultGa4Id;
            }
            if (m_pLegacyWebLog != null && !string.IsNullOrEmpty(ga4_id) && m_nConfigResult == 0)
            {
                if (!m_gaReports.ContainsKey(ga4_id))
                {
                    // Every report shares the legacy weblog and the product fields read from the
                    // config.
                    GA4Report report = new GA4Report(m_pLegacyWebLog);
                    report.Init(ga4_id, m_productName, m_productVersion);
                    m_gaReports.Add(ga4_id, report);
                }
                return m_gaReports[ga4_id];
            }
            return null;
        }

        /// <summary>
        /// One key=value a line: product_name, ga4_id and sink, a relative sink being taken from the
        /// config file's folder. Returns 0 once the file was read and the SDK loaded from it.
        /// </summary>
        private int LoadMonitorConfig(string configPath)
        {
            // Lines without '=', or starting with it, are skipped, keys and values are trimmed,
            // and a later duplicate key wins; " sink = sdk.dll " stores sink as "sdk.dll".
            Dictionary<string, string> config = new Dictionary<string, string>();
            try
            {
                foreach (string line in File.ReadAllLines(configPath))
                {
                    int position = line.IndexOf('=');
                    if (position > 0)
                    {
                        config[line.Substring(0, position).Trim()] = line.Substring(position + 1).Trim();
                    }
                }
                // Made absolute so the sink is resolved against the config's folder, not the
                // working directory.
                configPath = Path.GetFullPath(configPath);
            }
            catch (Exception ex)
            {
                Module1.cxs("Monitor config unreadable: {0}", ex.Message);
                return 1;
            }
            // Missing keys leave the product name and default id null.
            config.TryGetValue("product_name", out m_productName);
            config.TryGetValue("ga4_id", out m_defaultGa4Id);
            string sink;
            if (!config.TryGetValue("sink", out sink) || sink.Length == 0)
            {
                return 2;
            }
            // A rooted sink is used as is, since Path.Combine returns the second path when it is
            // rooted.
            sink = Path.Combine(Path.GetDirectoryName(configPath), sink);
            m_hLegacySdk = HINSTANCE__.LoadLibrary(sink);
            m_hNewSdk = HINSTANCE__.LoadLibrary(sink);
            m_pLegacyWebLog = IWebLog.Create(m_hLegacySdk);
            m_pNewWebLog = IWebLogNew.Create(m_hNewSdk);
            return 0;
        }

        /// <summary>
        /// The legacy weblog that FeedBack uploads through; null when the config failed.
        /// </summary>
        internal IWebLog* LegacyWebLog
        {
            get { return m_pLegacyWebLog; }
        }

        private int SendGa4(GAInfo info)
        {
            GA4Report report;
            // The lock covers only the cache lookup; the send runs outside it.
            lock (m_gaLock)
            {
                report = GetGa4Report(info.GA4ID);
            }
            if (report == null)
            {
                return -1;
            }
            // Core-function reports come first, then multi-label ones, and otherwise the single
            // label is used.
            if (info.IsCoreFunc)
            {
                return report.CoreFuncProcessReport(info.Pid, info.CoreFuncName, info.EventType, info.CoreFuncStep, info.Category, info.Action, info.Lables, info.Dimension, info.Account);
            }
            if (info.Lables != null)
            {
                return report.Report(info.Pid, info.Category, info.Action, info.Lables, info.Dimension, info.Account);
            }
            return report.Report(info.Pid, info.Category, info.Action, info.Lable, info.Dimension, info.Account);
        }

        private void SendUet(GAInfo info)
        {
            // UET gets only the category, action and single label, and its result is only traced.
            Module1.cxt("UET", m_pUetReport.Report(info.Category, info.Action, info.Lable));
        }

        private int SendBigData(GAInfo info, ref bool stopRetry)
        {
            lock (m_dataLock)
            {
                // Only the first item ever takes this branch.
                if (!m_bInitRequested)
                {
                    // The new weblog is initialised before its first item; the login and cracked
                    // state set until then is sent now.
                    m_bInitRequested = true;
                    m_bNewInitialized = m_pNewWebLog != null;
                    if (m_bNewInitialized)
                    {
                        Module1.cxt("Pending state", ApplyPendingState());
                    }
                }
            }
            // stopRetry tells the data loop that retrying can't help.
            if (m_pNewWebLog == null)
            {
                stopRetry = true;
                return -1;
            }
            // The order is common fields, pid, category, action, then the labels or "label",
            // dimension, account, core fields and product; common fields aren't deduplicated
            // against later keys.
            StringBuilder data = new StringBuilder();
            if (info.CommonFields != null)
            {
                AppendFields(data, info.CommonFields);
            }
            AppendField(data, "pid", info.Pid.ToString());
            AppendField(data, "category", info.Category);
            AppendField(data, "action", info.Action);
            if (info.Lables != null)
            {
                AppendFields(data, info.Lables);
            }
            else
            {
                AppendField(data, "label", info.Lable);
            }
            AppendField(data, "dimension", info.Dimension);
            AppendField(data, "account", info.Account);
            if (info.IsCoreFunc)
            {
                AppendField(data, "core_func_name", info.CoreFuncName);
                AppendField(data, "event_type", info.EventType);
                AppendField(data, "step_num", info.CoreFuncStep.ToString());
            }
            AppendField(data, "product_name", m_productName);
            AppendField(data, "product_version", m_productVersion);
            return m_pNewWebLog->SendData(data.ToString());
        }

        private int UpdateInfo(Dictionary<string, string> fields)
        {
            if (m_pNewWebLog == null)
            {
                return -1;
            }
            StringBuilder data = new StringBuilder();
            AppendFields(data, fields);
            return m_pNewWebLog->UpdateInfo(data.ToString());
        }

        private static void AppendFields(StringBuilder data, Dictionary<string, string> fields)
        {
            foreach (KeyValuePair<string, string> field in fields)
            {
                AppendField(data, field.Key, field.Value);
            }
        }

        /// <summary>
        /// Pairs are joined with '&amp;', both sides are percent-escaped and a null value is sent
        /// empty; key "a b" with value "x&amp;y" gives "a%20b=x%26y".
        /// </summary>
        private static void AppendField(StringBuilder data, string key, string value)
        {
            if (data.Length > 0)
            {
                data.Append('&');
            }
            data.Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        /// <summary>
        /// Native release: disposes the cached GA4 reports, then the weblog objects and the SDK.
        /// </summary>
        private void dhm()
        {
            // Reports are disposed first because they borrow the legacy weblog; native objects
            // follow under m_dataLock, and m_bDisposed then stops ReportInternal from queueing.
            lock (m_gaLock)
            {
                foreach (GA4Report report in m_gaReports.Values)
                {
                    report.Dispose();
                }
                m_gaReports.Clear();
            }
            lock (m_dataLock)
            {
                if (m_pLegacyWebLog != null)
                {
                    // Each pointer and handle is nulled after release, so a later call releases
                    // nothing twice.
                    IWebLog.Release(m_pLegacyWebLog);
                    m_pLegacyWebLog = null;
                }
                if (m_pNewWebLog != null)
                {
                    IWebLogNew.Release(m_pNewWebLog);
                    m_pNewWebLog = null;
                }
                if (m_hLegacySdk != null)
                {
                    HINSTANCE__.FreeLibrary(m_hLegacySdk);
                    m_hLegacySdk = null;
                }
                if (m_hNewSdk != null)
                {
                    HINSTANCE__.FreeLibrary(m_hNewSdk);
                    m_hNewSdk = null;
                }
            }
            lock (m_lifecycleLock)
            {
                m_bDisposed = true;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The managed path stops the workers before releasing; the finalizer path only
                // releases.
                StopAndRelease();
            }
            else
            {
                dhm();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
