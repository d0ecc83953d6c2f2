/*
 * Contract for event reporting with an int result: the Report overloads take either a label
 * dictionary or one result string, and CoreFuncProcessReport adds a function name, event type and
 * step.
 */
using System.Collections.Generic;

namespace DllWrapper.Weblog
{
  internal interface IReport
  {
    int Report(int pid, string category, string action, Dictionary<string, string> labels, string dimension, string account);

    int Report(int pid, string category, string action, string result_lable, string dimension, string account);

    int CoreFuncProcessReport(int pid, string coreFuncName, string eventType, int stepNum, string category, string action, Dictionary<string, string> labels, string dimension, string account);
  }
}
