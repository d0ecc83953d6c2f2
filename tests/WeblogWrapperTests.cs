/*
 * Each test builds its own config, sink and wrapper. It disposes the wrapper, then reads the sink
 * lines to check the GA4, UET and big-data payloads, the measurement id fallback, the asynchronous
 * drain, when user state is written, and the result 3 when neither half delivers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DllWrapper.Weblog;
using Xunit;

public class WeblogWrapperTests
{
    [Fact]
    public void SynchronousReportDeliversGa4UetAndDataLines()
    {
        TestConfig config = new TestConfig();
        using (WeblogWrapper wrapper = config.NewWrapper())
        {
            Dictionary<string, string> common = new Dictionary<string, string> { { "os", "linux" } };
            Assert.Equal(0, wrapper.GAReport(7, "menu:file", "open&save", "ok=1", "&ep.cd1=a:b&ep.cd2=", common, "user@x"));
        }
        string[] lines = config.Lines();
        // In the GA4 hit, ':', '&', '=' and '@' become '_'. The empty ep.cd2 is dropped, the "os"
        // common field is left out, and the version 1.2.3 comes from NewWrapper.
        Assert.Contains("ga4\tG-DEFAULT\ten=open_save&ep.event_label=ok_1&ep.category=menu_file&ep.pid=7&ep.account=user_x&ep.product_name=Studio&ep.product_version=1.2.3&ep.cd1=a_b", lines);
        // UETReport uses Uri.EscapeDataString: ':' becomes %3A, '&' becomes %26 and '=' becomes
        // %3D.
        Assert.Contains("uet\tec=menu%3Afile&ea=open%26save&el=ok%3D1", lines);
        // The data line starts with the common fields and percent-escapes every value, including
        // the whole dimension string.
        Assert.Contains("data\tos=linux&pid=7&category=menu%3Afile&action=open%26save&label=ok%3D1&dimension=%26ep.cd1%3Da%3Ab%26ep.cd2%3D&account=user%40x&product_name=Studio&product_version=1.2.3", lines);
    }

    [Fact]
    public void ExplicitGa4IdIsUsedAndEmptyFallsBackToTheConfigs()
    {
        TestConfig config = new TestConfig();
        using (WeblogWrapper wrapper = config.NewWrapper())
        {
            Assert.Equal(0, wrapper.GAReport("G-OTHER", 1, "c", "explicit", "l", null, null, "a"));
            Assert.Equal(0, wrapper.GAReport("", 1, "c", "empty", "l", null, null, "a"));
        }
        string[] ga4 = config.Lines().Where(line => line.StartsWith("ga4\t")).ToArray();
        // Indexing ga4[0] and ga4[1] relies on the sink keeping call order.
        Assert.StartsWith("ga4\tG-OTHER\ten=explicit&", ga4[0]);
        // An empty id falls back to ga4_id from the config, G-DEFAULT.
        Assert.StartsWith("ga4\tG-DEFAULT\ten=empty&", ga4[1]);
    }

    [Fact]
    public void MultiLabelAndCoreFuncReportsCarryTheirFields()
    {
        TestConfig config = new TestConfig();
        using (WeblogWrapper wrapper = config.NewWrapper())
        {
            Dictionary<string, string> labels = new Dictionary<string, string> { { "k1", "v1" }, { "k2", "v/2" } };
            Assert.Equal(0, wrapper.MultiLabelGAReport(1, "c", "multi", labels, null, null, "a"));
            Assert.Equal(0, wrapper.CoreFuncReport(1, "export", "begin", 2, "c", "core", null, "done", null, null, "a"));
        }
        string[] lines = config.Lines();
        // Each label becomes an ep. field, and '/' turns into '_' here. The data line instead
        // escapes it as %2F and leaves dimension empty for a null dimension string.
        Assert.Contains(lines, line => line.StartsWith("ga4\tG-DEFAULT\ten=multi&ep.k1=v1&ep.k2=v_2&ep.category=c&"));
        Assert.Contains(lines, line => line.StartsWith("data\tpid=1&category=c&action=multi&k1=v1&k2=v%2F2&dimension=&"));
        // The label "done" is sent twice, as event_label and ts_label. The first three arguments
        // become core_func_name, event_type and step_num.
        Assert.Contains(lines, line => line.StartsWith("ga4\tG-DEFAULT\ten=core&ep.event_label=done&ep.ts_label=done&ep.core_func_name=export&ep.event_type=begin&ep.step_num=2&"));
        Assert.Contains(lines, line => line.StartsWith("data\tpid=1&category=c&action=core&event_label=done&ts_label=done&dimension=&account=a&core_func_name=export&event_type=begin&step_num=2&"));
    }

    [Fact]
    public void AsynchronousReportsAreAllDeliveredBeforeTerminateReturns()
    {
        TestConfig config = new TestConfig();
        using (WeblogWrapper wrapper = config.NewWrapper())
        {
            // Ten rounds of three asynchronous calls queue 30 events, and each event should give
            // one ga4, one uet and one data line.
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(0, wrapper.GAReportAsyn(i, "c", "plain", "l", null, null, "a"));
                Assert.Equal(0, wrapper.MultiLabelGAReportAsyn(i, "c", "multi", new Dictionary<string, string> { { "k", "v" } }, null, null, "a"));
                Assert.Equal(0, wrapper.CoreFuncReportAsyn(i, "f", "e", i, "c", "core", null, "l", null, null, "a"));
            }
            Assert.True(wrapper.TerminateGAThread(-1));
            Assert.Equal(0, wrapper.GABufferTotal());
            // After termination, a synchronous report returns 3 and its "late" action never
            // reaches the sink.
            Assert.Equal(3, wrapper.GAReport(1, "c", "late", "l", null, null, "a"));
        }
        string[] lines = config.Lines();
        Assert.Equal(30, lines.Count(line => line.StartsWith("ga4\t")));
        Assert.Equal(30, lines.Count(line => line.StartsWith("uet\t")));
        Assert.Equal(30, lines.Count(line => line.StartsWith("data\t")));
        Assert.DoesNotContain(lines, line => line.Contains("late"));
    }

    [Fact]
    public void LoginStateWaitsForTheFirstReportAndCrackedStateAfterItIsSentAtOnce()
    {
        TestConfig config = new TestConfig();
        using (WeblogWrapper wrapper = config.NewWrapper())
        {
            // Login state is held back: nothing reaches the sink until the first report.
            wrapper.UpdateLoginState(true);
            Assert.Empty(config.Lines());
            Assert.Equal(0, wrapper.GAReport(1, "c", "a", "l", null, null, "a"));
            List<string> lines = config.Lines().ToList();
            int user = lines.IndexOf("user\tis_login=1&is_vip=1");
            // The user line must come before the first data line. InRange fails if IndexOf
            // returned -1.
            Assert.InRange(user, 0, lines.FindIndex(line => line.StartsWith("data\t")));
            wrapper.UpdateCrackedState(true);
            // Once a report has gone out, cracked state is written at once as the newest line.
            Assert.Equal("user\tis_cracked=1", config.Lines().Last());
        }
    }

    [Fact]
    public void UnreadableConfigFailsBothHalvesOfASynchronousReport()
    {
        // The folder is never created, so the config cannot be read.
        WeblogWrapper.InitWithMonitorProcess(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "missing.config"), new Version(1, 0));
        using (WeblogWrapper wrapper = new WeblogWrapper())
        {
            // Both halves fail, and nothing is left buffered.
            Assert.Equal(3, wrapper.GAReport(1, "c", "a", "l", null, null, "a"));
            Assert.Equal(0, wrapper.GABufferTotal());
        }
    }

    [Fact]
    public void SinkThatCannotBeWrittenFailsBothHalves()
    {
        // The sink's "missing" folder is never created. AppendAllText throws
        // DirectoryNotFoundException, an IOException, so each Deliver returns 1.
        TestConfig config = new TestConfig(Path.Combine("missing", "sink.txt"));
        using (WeblogWrapper wrapper = config.NewWrapper())
        {
            Assert.Equal(3, wrapper.GAReport(1, "c", "a", "l", null, null, "a"));
        }
    }
}
