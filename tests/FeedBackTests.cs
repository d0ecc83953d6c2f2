/*
 * Checks that a FeedBack upload copies the local file under an "uploads" folder beside the sink
 * and appends a "file" line with the pid, remote path, size and heavy flag. It also checks that a
 * missing local file gives a nonzero result with no copy and no line. All tests share one sink
 * because they use the singleton fixture.
 */
using System.IO;
using System.Linq;
using DllWrapper.FeedBack;
using DllWrapper.Weblog;
using Xunit;

/// <summary>
/// Uploads go through the process-wide wrapper, so its config is named once, before it is built.
/// </summary>
public class SingletonConfig
{
    public readonly TestConfig Config = new TestConfig();

    public SingletonConfig()
    {
        WeblogWrapper.InitWithMonitorProcess(Config.ConfigPath, new System.Version(1, 0));
        // Builds the singleton now, so every test in the class uploads through the config named
        // just above.
        WeblogWrapper.Instance();
    }
}

public class FeedBackTests : IClassFixture<SingletonConfig>
{
    private readonly TestConfig m_config;

    public FeedBackTests(SingletonConfig fixture)
    {
        m_config = fixture.Config;
    }

    private string LocalFile(byte[] content)
    {
        // A random name keeps each test's local file separate inside the shared folder.
        string path = Path.Combine(m_config.Folder, Path.GetRandomFileName());
        File.WriteAllBytes(path, content);
        return path;
    }

    [Fact]
    public void ReportFileCopiesTheFileIntoItsRemoteFolder()
    {
        // Casting to byte wraps at 256, so this gives 300 bytes: 0 to 255, then 0 to 43. That
        // makes the expected size 300.
        byte[] content = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
        Assert.Equal(0, FeedBack.ReportFile(5, "log.bin", "logs/today", LocalFile(content)));
        Assert.Equal(content, File.ReadAllBytes(Path.Combine(m_config.Folder, "uploads", "logs", "today", "log.bin")));
        // The remote folder and name are joined with '/', giving logs/today/log.bin. ReportFile
        // marks the upload heavy=0.
        Assert.Contains("file\tpid=5&sender=attachment_win@mail.example&path=logs/today/log.bin&size=300&heavy=0", m_config.Lines());
    }

    [Fact]
    public void HeavyReportFileWithoutFolderLandsAtTheTopFlaggedHeavy()
    {
        // With no remote folder, the remote path is just the name, and HeavyReportFile sets
        // heavy=1.
        Assert.Equal(0, FeedBack.HeavyReportFile(6, "dump.dmp", LocalFile(new byte[] { 1, 2, 3 })));
        Assert.True(File.Exists(Path.Combine(m_config.Folder, "uploads", "dump.dmp")));
        Assert.Contains("file\tpid=6&sender=attachment_win@mail.example&path=dump.dmp&size=3&heavy=1", m_config.Lines());
    }

    [Fact]
    public void MissingLocalFileFailsAndCopiesNothing()
    {
        // The local file was never written, so the upload must fail before any copy or sink line.
        Assert.NotEqual(0, FeedBack.ReportFile(7, "gone.txt", Path.Combine(m_config.Folder, "gone.txt")));
        Assert.False(File.Exists(Path.Combine(m_config.Folder, "uploads", "gone.txt")));
        Assert.DoesNotContain(m_config.Lines(), line => line.StartsWith("file\tpid=7"));
    }
}
