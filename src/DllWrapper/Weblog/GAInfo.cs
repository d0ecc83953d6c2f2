/*
 * Carries one report from ReportInternal to both WeblogWrapper workers. Each worker completes its
 * own TaskCompletionSource, and a synchronous caller blocks on both; both are created in the
 * constructor, so neither is ever null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DllWrapper.Weblog
{
    internal class GAInfo
    {
        public int Pid;
        public string GA4ID;
        public string Category;
        public string Lable;
        public string Dimension;
        public string Action;
        public string Account;
        public string CoreFuncName;
        public string EventType;
        public int CoreFuncStep;
        public bool IsCoreFunc;
        public bool UseSynchronous;
        public bool SuppressDiagnosticTrace;
        public Dictionary<string, string> Lables;
        public Dictionary<string, string> CommonFields;
        public TaskCompletionSource<int> GaCompletion;
        public TaskCompletionSource<int> DataCompletion;

        public GAInfo()
        {
            GaCompletion = new TaskCompletionSource<int>();
            DataCompletion = new TaskCompletionSource<int>();
        }
    }
}
