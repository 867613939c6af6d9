using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Xunit;
using Zalviria.RDP.Client.BAL;
using Zalviria.RDP.Client.Common.Caching;
using Zalviria.RDP.Client.Common.Resources;
using Zalviria.Win.Core.Exceptions;

/// <summary>
/// The jobs over the data service: its stand-in is hosted over a new root folder for each test.
/// </summary>
public class DataServiceJobTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own root, and Dispose
    /// deletes it.
    /// </summary>
    private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private readonly ServiceHost host;

    public DataServiceJobTests()
    {
        foreach (string folder in new[] { "Upload", "Download", "Print" })
            Directory.CreateDirectory(Path.Combine(root, "alice", folder));

        // The host listens on the fixed port 8523, which DataServiceUrl also uses for "localhost".
        // That shared port is why the assembly runs its tests one at a time.
        host = DataService.DataService.Host(root);
    }

    public void Dispose()
    {
        host.Close();
        Directory.Delete(root, true);
    }

    [Fact]
    public void ConnectSafeLetsAUserConnectFromOneMachineAtATime()
    {
        // alice's first connection, from this machine's code, is accepted.
        KeyValuePair<bool, string> result = new RemoteConnection().ConnectSafe("localhost", "alice");
        Assert.True(result.Key, result.Value);

        // bob has no folder under the root, so he is refused.
        result = new RemoteConnection().ConnectSafe("localhost", "bob");
        Assert.False(result.Key);
        Assert.Contains("Unknown user bob", result.Value);

        // The same user, while still connected, is refused from a different machine code.
        result = ServiceWrapper.ConnectSafe("localhost", "alice", "other", "other code", new List<string>());
        Assert.False(result.Key);
        Assert.Contains("another machine", result.Value);

        // Once alice disconnects, the other machine code is accepted.
        ServiceWrapper.DisconnectSafe("localhost", "alice");
        Assert.True(ServiceWrapper.ConnectSafe("localhost", "alice", "other", "other code", new List<string>()).Key);
    }

    [Fact]
    public void FileManagerListsUploadsDownloadsAndDeletes()
    {
        string local = Path.Combine(root, "report.txt");
        File.WriteAllText(local, "quarterly report");
        var files = new FileManager("localhost", "alice");

        files.UploadFile(local);
        string uploaded = Path.Combine(root, "alice", "Upload", "report.txt");
        Assert.Equal("quarterly report", File.ReadAllText(uploaded));

        IDictionary<string, object> listing = files.ListFiles();
        // The keys come in this order: each folder path, then its files.
        Assert.Equal(new[] { "UploadFilePath", "UploadFiles", "DownloadFilePath", "DownloadFiles" }, listing.Keys);
        Assert.Equal(Path.Combine(root, "alice", "Download"), listing["DownloadFilePath"]);
        // Each file is listed as its name paired with its full path on the server.
        Assert.Equal(new[] { new KeyValuePair<string, string>("report.txt", uploaded) },
            (IEnumerable<KeyValuePair<string, string>>)listing["UploadFiles"]);
        Assert.Empty((IEnumerable<KeyValuePair<string, string>>)listing["DownloadFiles"]);

        files.DownloadFile(uploaded, local + ".copy");
        Assert.Equal("quarterly report", File.ReadAllText(local + ".copy"));

        files.DeleteFile(uploaded);
        Assert.False(File.Exists(uploaded));
    }

    [Fact]
    public void PendingDocumentsArePrintedByTypeOnTheNamedOrDefaultPrinter()
    {
        string spool = Path.Combine(root, "Spool");
        // Sends the spooled jobs under the root, so they are deleted with it.
        Environment.SetEnvironmentVariable("PRINT_SPOOL", spool);
        // Cache reads this file, so the test writes it later and deletes it in finally.
        string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

        try
        {
            // An empty Print folder gives an empty name and no file.
            Assert.Equal(string.Empty, ServiceWrapper.DownloadPrintDocument("localhost", "alice"));

            string print = Path.Combine(root, "alice", "Print");
            File.WriteAllText(Path.Combine(print, "invoice.pdf"), "%PDF invoice");
            File.WriteAllText(Path.Combine(print, "notes.txt"), "plain notes");
            File.SetLastWriteTime(Path.Combine(print, "invoice.pdf"), DateTime.Now.AddMinutes(-1));

            string pdf = ServiceWrapper.DownloadPrintDocument("localhost", "alice");
            // The document is saved beside the program and taken out of the server's Print folder.
            Assert.Equal(Path.Combine(LocalResources.PrintFolder, "invoice.pdf"), pdf);
            Assert.Equal(new[] { "notes.txt" }, Directory.GetFiles(print).Select(Path.GetFileName));
            // PrintWithAdobe is still unset, so this goes through Print, spooled as "TRIAL Print"
            // under Office.
            Print(pdf, "Office");

            // Cache keeps what it read first, so the new setting counts only after Refresh.
            File.WriteAllText(config, "<configuration><appSettings><add key=\"PrintWithAdobe\" value=\"true\" /></appSettings></configuration>");
            Cache.Refresh();
            // A null printer is the default printer, and the job now goes through PrintWithAdobe.
            Print(pdf, null);

            // The next pending document is notes.txt, which the assertions below expect spooled as
            // plain text on the default printer.
            Print(ServiceWrapper.DownloadPrintDocument("localhost", "alice"), null);

            string office = Directory.GetFiles(Path.Combine(spool, "Office")).Single();
            Assert.EndsWith(" TRIAL Print invoice.pdf", office);
            Assert.Equal("%PDF invoice", File.ReadAllText(office));
            // Job names start with a yyyyMMddHHmmssfff timestamp, so sorting by name puts the
            // earlier job first.
            string[] jobs = Directory.GetFiles(Path.Combine(spool, "Default")).OrderBy(t => t).ToArray();
            Assert.EndsWith(" TRIAL PrintWithAdobe invoice.pdf", jobs[0]);
            Assert.EndsWith(" notes.txt", jobs[1]);
            Assert.Equal("plain notes", File.ReadAllText(jobs[1]));
        }
        finally
        {
            // Deleting the settings file and refreshing leaves later tests with no settings. The
            // print folder beside the program is removed as well.
            File.Delete(config);
            Cache.Refresh();
            Directory.Delete(LocalResources.PrintFolder, true);
        }
    }

    /// <summary>
    /// Execute can return before the job ends. Polling IsBusy every 20 ms makes the spool complete
    /// before it is checked.
    /// </summary>
    private static void Print(string file, string printer)
    {
        PrintDocumentBackgroundProcess process = PrintDocumentBackgroundProcess.Instance;
        process.Argument = new PrintDocumentBackgroundProcess.InputArgs() { File = file, Printer = printer };
        process.Execute();

        while (process.IsBusy) Thread.Sleep(20);
    }
}

/// <summary>
/// No host is opened here. Because tests do not run in parallel, no other class's host is listening
/// on the port meanwhile.
/// </summary>
public class NoDataServiceTests
{
    [Fact]
    public void EachJobThrowsItsBusinessExceptionWhenNoServiceListens()
    {
        var files = new FileManager("localhost", "alice");

        // Each job throws its own code: 27 for connecting, and 50 to 53 for listing, uploading,
        // downloading and deleting.
        Assert.Equal(27, Assert.Throws<BusinessException>(() => new RemoteConnection().ConnectSafe("localhost", "alice")).Code);
        Assert.Equal(50, Assert.Throws<BusinessException>(() => files.ListFiles()).Code);
        // The test assembly is used as the file to upload only because it surely exists locally.
        Assert.Equal(51, Assert.Throws<BusinessException>(() => files.UploadFile(typeof(NoDataServiceTests).Assembly.Location)).Code);
        Assert.Equal(52, Assert.Throws<BusinessException>(() => files.DownloadFile("remote.txt", "local.txt")).Code);
        Assert.Equal(53, Assert.Throws<BusinessException>(() => files.DeleteFile("remote.txt")).Code);
    }
}
