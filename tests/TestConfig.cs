using System;
using System.IO;
using DllWrapper.Weblog;
using Xunit;

// The monitor config is process-wide, so tests that name one run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A monitor config and its sink in a folder of their own.
/// </summary>
public sealed class TestConfig
{
    public readonly string Folder;
    public readonly string ConfigPath;
    public readonly string SinkPath;

    public TestConfig(string sink = "sink.txt")
    {
        Folder = Path.Combine(Path.GetTempPath(), "weblog-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        ConfigPath = Path.Combine(Folder, "monitor.config");
        SinkPath = Path.Combine(Folder, sink);
        File.WriteAllText(ConfigPath, "product_name=Studio\nga4_id=G-DEFAULT\nsink=" + sink + "\n");
    }

    /// <summary>
    /// A wrapper of its own, built the way Instance() builds the singleton.
    /// </summary>
    public WeblogWrapper NewWrapper()
    {
        WeblogWrapper.InitWithMonitorProcess(ConfigPath, new Version(1, 2, 3));
        return new WeblogWrapper();
    }

    public string[] Lines()
    {
        return File.Exists(SinkPath) ? File.ReadAllLines(SinkPath) : new string[0];
    }
}
