using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class LoggingTests
{
    /// <summary>
    /// Runs the example, copied beside the tests, against a server where no data service listens.
    /// The server is named like a frame of the failure's stack trace, so the logged text would hold
    /// its name if it were not masked.
    /// </summary>
    [Fact]
    public void AFailedConnectIsLoggedMaskedAfterAnEarlierDaysLogIsArchived()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        string log = Path.Combine(folder, "Zalviria RDP Client Example", "Log");
        if (Directory.Exists(log)) Directory.Delete(log, true);
        Directory.CreateDirectory(log);

        string trace = Path.Combine(log, "Trace.log");
        File.WriteAllText(trace, "earlier entry");
        DateTime earlier = DateTime.Today.AddDays(-3);
        File.SetLastWriteTime(trace, earlier);

        var start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Zalviria RDP Client Example.exe") + "\" ConnectSafe alice README.md")
                    {
                        UseShellExecute = false, RedirectStandardOutput = true
                    };
        using (Process example = Process.Start(start))
        {
            Assert.Contains("Could not connect to server.", example.StandardOutput.ReadToEnd());
            example.WaitForExit();
            Assert.Equal(1, example.ExitCode);
        }

        Assert.Equal("earlier entry", File.ReadAllText(Path.Combine(log, "Trace " + earlier.ToString("yyyy-MM-dd") + ".log")));
        string text = File.ReadAllText(trace);
        string entry = text.Substring(text.LastIndexOf("TimeStamp:"));
        Assert.Contains("Type: Error", entry);
        Assert.Contains("EndpointNotFoundException", entry);
        Assert.Contains("XXXXXXXXXXXXXXX", entry);
        Assert.DoesNotContain("ConnectSafe", entry);
    }
}
