using System;

namespace DllWrapper.Weblog
{
    /// <summary>
    /// Sends each GA event to UET through the legacy weblog; holds the pointer without owning it.
    /// </summary>
    internal unsafe class UETReport
    {
        private IWebLog* m_pWebLog;

        public UETReport(IWebLog* pWebLog)
        {
            m_pWebLog = pWebLog;
        }

        public int Report(string category, string action, string label)
        {
            if (m_pWebLog == null)
            {
                return -1;
            }
            return m_pWebLog->SendUet("ec=" + Uri.EscapeDataString(category ?? "") + "&ea=" + Uri.EscapeDataString(action ?? "") + "&el=" + Uri.EscapeDataString(label ?? ""));
        }
    }
}
