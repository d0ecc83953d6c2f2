using System.Collections.Generic;

namespace DllWrapper.Weblog
{
  internal interface IReport
  {
    int Report(int pid, string category, string action, Dictionary<string, string> labels, string dimension, string account);

    /// <summary>
    /// GAReport does not define this overload, so it cannot meet the interface as shown.
    /// </summary>
    int Report(int pid, string category, string action, string result_lable, string dimension, string account);

    int CoreFuncProcessReport(int pid, string coreFuncName, string eventType, int stepNum, string category, string action, Dictionary<string, string> labels, string dimension, string account);
  }
}
