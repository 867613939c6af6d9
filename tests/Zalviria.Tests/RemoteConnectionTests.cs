/*
 * Tests how RemoteConnection keeps saved connections in LocalResources.ServerInfoFile: saving,
 * listing, fetching, removing, parsing Base64 input and pinging a server. xUnit builds a new
 * instance for each test, so the constructor and Dispose deleting the file mean every test starts
 * with no store and leaves none behind. Failures come back as BusinessException, with code 21 for
 * a file that is not JSON and code 20 for input that is not Base64.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;
using Zalviria.RDP.Client.BAL;
using Zalviria.RDP.Client.Common.Resources;
using Zalviria.RDP.Common.Enumerations;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

/// <summary>
/// Saved connections live in LocalResources.ServerInfoFile, which each test starts without.
/// </summary>
public class RemoteConnectionTests : IDisposable
{
    public RemoteConnectionTests()
    {
        File.Delete(LocalResources.ServerInfoFile);
    }

    public void Dispose()
    {
        File.Delete(LocalResources.ServerInfoFile);
    }

    [Fact]
    public void SaveGetListAndRemoveTheUsersConnections()
    {
        // Another user's connection and one that names no user share the file and stay in it.
        File.WriteAllText(LocalResources.ServerInfoFile, "[{\"Server\":\"other\",\"AccessedBy\":\"someone else\"},{\"Server\":\"unknown\"}]");
        // The time is taken once so the exact AccessedOn saved for server0 can be compared after
        // reading it back.
        DateTime now = DateTime.Now;
        for (int day = 0; day < 12; day++)
            new RemoteConnection() { Server = "server" + day, AccessedBy = Environment.UserName, AccessedOn = now.AddDays(day) }.Save();
        // Saving server0 again replaces its entry instead of adding one, as the count of 12 below
        // shows, and its day-20 date puts it first among recent connections.
        new RemoteConnection() { Server = "server0", AccessedBy = Environment.UserName, AccessedOn = now.AddDays(20) }.Save();

        var connections = new RemoteConnection();
        // The file holds 14 entries, but List only returns the current user's 12.
        Assert.Equal(12, connections.List(DataSelection.All).Count);
        // Recent10 sorts by AccessedOn, newest first, and keeps ten: server0 at day 20, then
        // server11 down to server3, so server2 and server1 drop off.
        Assert.Equal(new[] { "server0", "server11", "server10", "server9", "server8", "server7", "server6", "server5", "server4", "server3" },
            connections.List(DataSelection.Recent10).Select(t => t.Server));
        Assert.Equal(now.AddDays(20), connections.Get("server0").AccessedOn);

        connections.Remove(connections.Get("server3"));
        Assert.Null(connections.Get("server3"));
        Assert.Equal(11, connections.List(DataSelection.All).Count);
        // Reading the raw file shows that Remove rewrote it and kept both foreign entries; the
        // entry with no AccessedBy passes the filter because null never equals the user name.
        var stored = JsonConvert.DeserializeObject<RemoteConnection[]>(File.ReadAllText(LocalResources.ServerInfoFile));
        Assert.Equal(new[] { "other", "unknown" }, stored.Where(t => t.AccessedBy != Environment.UserName).Select(t => t.Server));
    }

    [Fact]
    public void AnUnreadableFileCannotBeListed()
    {
        File.WriteAllText(LocalResources.ServerInfoFile, "not json");

        Assert.Equal(21, Assert.Throws<BusinessException>(() => new RemoteConnection().List(DataSelection.All)).Code);
    }

    [Fact]
    public void ParseReadsTheBase64OfASavedConnection()
    {
        var saved = new RemoteConnection() { Server = "server", AccessedBy = "alice", AccessedOn = new DateTime(2026, 12, 1, 9, 30, 0) };

        RemoteConnection parsed = new RemoteConnection().Parse(CryptoUtility.Encode(JsonConvert.SerializeObject(saved)));

        Assert.Equal(new object[] { "server", "alice", saved.AccessedOn }, new object[] { parsed.Server, parsed.AccessedBy, parsed.AccessedOn });
        Assert.Equal(20, Assert.Throws<BusinessException>(() => new RemoteConnection().Parse("not base64!")).Code);
    }

    [Fact]
    public void PingAnswersWhetherTheServerIsAlive()
    {
        Assert.True(RemoteConnection.Ping("localhost"));
        // Names under the reserved .invalid domain never resolve, so Ping has to answer false here
        // and not throw.
        Assert.False(RemoteConnection.Ping("no-such-server.invalid"));
    }
}
