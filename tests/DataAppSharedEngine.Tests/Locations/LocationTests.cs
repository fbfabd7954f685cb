/*
 * Checks a file system monitor and a location collection against real folders created under a temp
 * folder.
 */
using System.IO;
using System.Linq;
using System.Threading;
using DataApp.Shared.Engine.DataLocation.Location;
using DataApp.Shared.Engine.DataLocation.Location.Implimentation;
using DataApp.Shared.Engine.DataLocation.Monitor.Implimentation;
using Xunit;

namespace DataAppSharedEngine.Tests.Locations;

public class LocationTests
{
    [Fact]
    public void FileSystemMonitor_ReportsTheChangedFolder()
    {
        using var temp = new TempFolder();
        Directory.CreateDirectory(temp.Full("sub"));
        // sub exists before the monitor starts, so only the new file inside it should count as a
        // change.
        using var monitor = new FileSystemMonitor(temp.Root);
        using var seen = new ManualResetEventSlim();
        monitor.ChangeDetected += (_, _) => seen.Set();

        temp.File("sub/new.txt");

        // Waiting up to five seconds for the event keeps the test from racing it. The changed
        // folder is reported relative to the root.
        Assert.True(seen.Wait(5000));
        Assert.True(monitor.HasChanges);
        Assert.Contains("sub", monitor.GetChangedFolders());
    }

    [Fact]
    public void LocationCollection_OwnsIndexesAndDropsInvalidLocations()
    {
        using var temp = new TempFolder();
        Directory.CreateDirectory(temp.Full("one"));
        Directory.CreateDirectory(temp.Full("two"));
        var one = new FileSystemLocation(temp.Full("one") + Path.DirectorySeparatorChar);
        var two = new FileSystemLocation(temp.Full("two"));
        var three = new FileSystemLocation(temp.Full("three"));
        var locations = new LocationCollection { one, two };

        // Indexes count from one and follow position, so inserting at the front moves two from 2
        // to 3.
        Assert.Equal(2, two.Index);
        locations.Insert(0, three);
        Assert.Equal(3, two.Index);
        Assert.Same(two, locations.FindByID(two.ID));
        // The trailing separator given to one does not appear in its name.
        Assert.Equal("Path: '" + temp.Full("one") + "'", one.Name);

        locations.RemoveInvalid();

        // three's folder was never created, so RemoveInvalid drops it, and one and two keep their
        // order.
        Assert.Equal(new[] { one, two }, locations.Cast<FileSystemLocation>());
    }
}
