/*
 * Runs the fetch, move and delete location actions on a throwaway folder on disk, then checks
 * their results and the files left behind. Each test builds the same tree through Tree and wraps
 * its root in a FileSystemLocation. It passes the parameters through Run. Paths are relative to
 * that root, and an empty RootPath means the root itself.
 */
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.DataLocation.Actions;
using DataApp.Shared.Engine.DataLocation.Location.Implimentation;
using DataApp.Shared.Engine.DataLocation.LocationFilter;
using WelmeLio.Core.Architecture.Interface;
using Xunit;

namespace DataAppSharedEngine.Tests.Locations;

/// <summary>Each location action started on a worker as the program starts it, then its result.</summary>
public class LocationActionTests
{
    /// <summary>
    /// Reuses the runner from the exchange edit tests and reads its Result, so each test gets the
    /// action's output synchronously.
    /// </summary>
    private static TResult Run<TAction, TParams, TResult>(TParams parameter) where TAction : IAsynAction<TParams, TResult>, new()
        => DataAppSharedEngine.Tests.ExchangeEdit.ExchangeEditTests.Run<TAction, TParams, TResult>(parameter).Result;

    private static TempFolder Tree()
    {
        var temp = new TempFolder();
        // Two top-level files with different extensions, one file a level down and one two levels
        // down, so that depth and each filter can be told apart.
        temp.File("a.txt"); temp.File("b.log"); temp.File("sub/c.txt"); temp.File("sub/deep/d.txt");
        return temp;
    }

    [Fact]
    public void FetchItems_FoldersThenFilteredFilesOfOneLevel()
    {
        using var temp = Tree();
        var filter = new FilterAcceptReject();
        filter.AcceptFilter.Add("*.txt");

        var result = Run<FetchItemsAction, FetchItemsParams, FetchItemsResult>(
            new FetchItemsParams { Location = new FileSystemLocation(temp.Root), RootPath = "", Filter = filter });

        // The folder comes first and is kept although it doesn't match *.txt. The filter drops
        // b.log, and nothing inside sub is listed.
        Assert.Equal(new[] { "sub", "a.txt" }, result.Items.Select(r => r.FullPath));

        // With reject filters alone, a file that none of them matches is kept.
        var rejectOnly = new FilterAcceptReject();
        rejectOnly.RejectFilter.Add("*.log");
        result = Run<FetchItemsAction, FetchItemsParams, FetchItemsResult>(
            new FetchItemsParams { Location = new FileSystemLocation(temp.Root), RootPath = "", Filter = rejectOnly });
        Assert.Equal(new[] { "sub", "a.txt" }, result.Items.Select(r => r.FullPath));
    }

    [Fact]
    public void FetchTree_EveryFileAtAnyDepth()
    {
        using var temp = Tree();
        var filter = new FilterAcceptReject();
        filter.AcceptFilter.Add("*.txt");
        filter.RejectFilter.Add("d*");

        var result = Run<FetchTreeAction, FetchTreeParams, FetchTreeResult>(
            new FetchTreeParams { Location = new FileSystemLocation(temp.Root), RootPath = "", Filter = filter });

        // d.txt matches the accept filter but also d*, so the reject wins. Folders are left out,
        // and nested files keep their relative path. Sorting makes the check independent of
        // listing order.
        Assert.Equal(new[] { "a.txt", Path.Combine("sub", "c.txt") },
                     result.Items.Select(r => r.FullPath).OrderBy(p => p));
    }

    [Fact]
    public void MoveItems_MovesFileAndFolder()
    {
        using var temp = Tree();
        var location = new FileSystemLocation(temp.Root);

        Run<MoveItemsAction, MoveItemsParams, MoveItemsResult>(new MoveItemsParams { Location = location, PathFrom = "a.txt", PathTo = Path.Combine("sub", "a.txt") });
        // a.txt was moved into sub first, so finding it under moved shows that the folder move
        // carries its contents.
        var result = Run<MoveItemsAction, MoveItemsParams, MoveItemsResult>(new MoveItemsParams { Location = location, PathFrom = "sub", PathTo = "moved", IsDirectory = true });

        Assert.Equal("moved", result.PathTo);
        Assert.True(File.Exists(temp.Full("moved", "a.txt")));
        Assert.False(Directory.Exists(temp.Full("sub")));
    }

    [Fact]
    public void DeleteItems_DeletesFilesAndFolders()
    {
        using var temp = Tree();

        var result = Run<DeleteItemsAction, DeleteItemsParams, DeleteItemsResult>(new DeleteItemsParams
        {
            Location = new FileSystemLocation(temp.Root), FilePaths = new[] { "a.txt" }, FolderPaths = new[] { "sub" }
        });

        // Only file paths come back in FilePaths. sub goes together with its nested deep folder,
        // which leaves just b.log.
        Assert.Equal(new[] { "a.txt" }, result.FilePaths);
        Assert.Equal(new[] { "b.log" }, Directory.EnumerateFileSystemEntries(temp.Root).Select(Path.GetFileName));
    }
}
