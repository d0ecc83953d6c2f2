/*
 * Turns one report into a GA4 hit string and hands it to the native weblog's SendGa4 with the
 * measurement id given to Init. Each public Report overload builds a parameter dictionary for
 * SendEvent. SendEvent adds the common fields, cleans the action and every value with
 * StringRepalceFunc, and appends the standardized dimension. Two caches, each capped at 100
 * entries, remember the strings that cleaning changed. Init must run before any report, since the
 * id and product fields start as null. The weblog pointer is borrowed: disposing only nulls it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DllWrapper.Weblog
{
    internal unsafe class GA4Report : IReport, IDisposable
    {
        private IWebLog* m_pWebLog;
        private string m_gaid;
        private string m_productName;
        private string m_productVersion;
        private Dictionary<string, string> m_dicHistory;
        private Dictionary<string, string> m_dicStandardized;

        public GA4Report(IWebLog* pWebLog)
        {
            m_pWebLog = pWebLog;
            m_dicHistory = new Dictionary<string, string>();
            m_dicStandardized = new Dictionary<string, string>();
        }

        private void ReleaseWebLog()
        {
            if (m_pWebLog != null)
            {
                m_pWebLog = null;
            }
        }

        public void Init(string gaid, string product_name, string product_version)
        {
            m_gaid = gaid;
            m_productName = product_name;
            m_productVersion = product_version;
        }

        public virtual int Report(int pid, string category, string action, Dictionary<string, string> labels, string dimension, string account)
        {
            // Copies labels so the common fields added later don't alter the caller's dictionary;
            // a null labels throws here.
            return SendEvent(pid, category, action, new Dictionary<string, string>(labels), dimension, account);
        }

        public virtual int Report(int pid, string category, string action, string result_lable, string dimension, string account)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // The single result label travels as the event_label parameter.
            parameters["event_label"] = result_lable;
            return SendEvent(pid, category, action, parameters, dimension, account);
        }

        public virtual int CoreFuncProcessReport(int pid, string coreFuncName, string eventType, int stepNum, string category, string action, Dictionary<string, string> labels, string dimension, string account)
        {
            // Copied like Report's labels, then the core-function fields are set, overwriting any
            // label with the same key.
            Dictionary<string, string> parameters = new Dictionary<string, string>(labels);
            parameters["core_func_name"] = coreFuncName;
            parameters["event_type"] = eventType;
            parameters["step_num"] = stepNum.ToString();
            return SendEvent(pid, category, action, parameters, dimension, account);
        }

        /// <summary>
        /// Builds one hit: the action is the event name, each parameter an "ep." value with the
        /// default symbols replaced, then the standardized dimension as it comes out.
        /// </summary>
        private int SendEvent(int pid, string category, string action, Dictionary<string, string> parameters, string dimension, string account)
        {
            // The common fields are set last, so they overwrite any label of the same name.
            parameters["category"] = category;
            parameters["pid"] = pid.ToString();
            parameters["account"] = account;
            parameters["product_name"] = m_productName;
            parameters["product_version"] = m_productVersion;
            // The empty symbol set selects the default, which includes '=' and '&', so the action
            // can't break the hit's key=value pairs; for example "a=b&c" becomes "a_b_c".
            StringRepalceFunc(ref action, string.Empty);
            string hit = "en=" + action;
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                string value = parameter.Value;
                StringRepalceFunc(ref value, string.Empty);
                // Only values are cleaned, not keys, and pairs follow the dictionary's enumeration
                // order.
                hit = hit + "&ep." + parameter.Key + "=" + value;
            }
            // The dimension is cleaned with a set that keeps '&' and '=', so it can carry its own
            // "&ep.cd" pairs, and it is appended as it comes out.
            StringStandardize(ref dimension);
            return m_pWebLog->SendGa4(m_gaid, hit + dimension);
        }

        private void StringRepalceFunc(ref string str, string symbols)
        {
            // Null and empty strings pass through unchanged and are never cached.
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            // Answers from the cache, which keeps one result per symbol set; StringStandardize
            // keeps its results apart.
            string key = symbols + "\n" + str;
            // The key uses the symbols as passed, before an empty set is replaced by the default
            // below.
            if (m_dicHistory.ContainsKey(key))
            {
                str = m_dicHistory[key];
                return;
            }
            string original = str;
            if (string.IsNullOrEmpty(symbols))
            {
                symbols = "!#&'*+,:;=?@/";
            }
            for (int i = 0; i < symbols.Length; i++)
            {
                // One pass per symbol turns each occurrence into '_'; with the default set,
                // "x@y/z" becomes "x_y_z".
                str = str.Replace(symbols[i], '_');
            }
            // Only changed strings are stored, and once 100 entries exist, new results are
            // computed each time without being stored.
            if (original != str && m_dicHistory.Count < 100)
            {
                m_dicHistory[key] = str;
            }
        }

        private void StringStandardize(ref string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            if (m_dicStandardized.ContainsKey(str))
            {
                str = m_dicStandardized[str];
                return;
            }
            string original = str;
            // Uses a set without '&' and '=' so the "&ep.cd" separators and their values survive.
            StringRepalceFunc(ref str, "!#'*+,:;?@/");
            string result = string.Empty;
            string separator = "&ep.cd";
            // Example: "&ep.cd1=a&ep.cd2=&ep.cd3=b" splits into "", "1=a", "2=" and "3=b"; the
            // empty part and "2=" (with '=' last) are dropped, giving "&ep.cd1=a&ep.cd3=b".
            // Leading text with a non-final '=' also gets a separator put in front of it.
            string[] parts = str.Split(new string[] { separator }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (!string.IsNullOrEmpty(part))
                {
                    int position = part.IndexOf("=");
                    if (position != -1 && position != part.Length - 1)
                    {
                        result = result + (separator + part);
                    }
                }
            }
            // Cached under the raw input so a repeat skips both passes; results equal to the input
            // are not stored.
            if (original != result && m_dicStandardized.Count < 100)
            {
                m_dicStandardized[original] = result;
            }
            str = result;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseWebLog();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
