/*
 * Tests FileSystemStorage over a temp folder root. Paths passed in and FullPath values returned
 * are relative to that root. Move, delete and create report failure by returning false.
 */
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.DataLocation.Container.Implementation;
using DataApp.Shared.Engine.DataLocation.LocationFilter;
using Xunit;

namespace DataAppSharedEngine.Tests.Locations;

public class FileSystemStorageTests
{
    [Fact]
    public void ListFiles_FilterTestsTheBareName()
    {
        using var temp = new TempFolder();
        temp.File("a1.txt"); temp.File("a2.tmp"); temp.File("b.txt"); temp.File("sub/c.txt");
        // The root is given with a trailing separator, yet the returned paths carry no leading
        // separator.
        var storage = new FileSystemStorage(temp.Root + Path.DirectorySeparatorChar);
        var filter = new FilterAcceptReject();
        filter.AcceptFilter.Add("a*");
        filter.RejectFilter.Add("*.tmp");

        // The filter sees only the bare name. "a*" accepts a1.txt and a2.tmp, "*.tmp" then rejects
        // a2.tmp, and b.txt is never accepted. Files in sub are not listed from the root.
        var files = storage.ListFiles("", filter).Select(r => r.FullPath).ToList();
        var folders = storage.ListFolders("").ToList();

        Assert.Equal(new[] { "a1.txt" }, files);
        Assert.Equal("sub", Assert.Single(folders).FullPath);
        Assert.Equal(new[] { Path.Combine("sub", "c.txt") }, storage.ListFiles("sub").Select(r => r.FullPath));
    }

    [Fact]
    public void MoveFile_MovesButNeverOverwrites()
    {
        using var temp = new TempFolder();
        temp.File("a.txt", "A"); temp.File("b.txt", "B"); temp.File("dir/x.txt");
        var storage = new FileSystemStorage(temp.Root);

        Assert.True(storage.MoveFile("a.txt", "moved.txt"));
        // The target now exists, so the move is refused and b.txt stays in place.
        Assert.False(storage.MoveFile("b.txt", "moved.txt"));
        // A missing source also returns false rather than throwing.
        Assert.False(storage.MoveFile("missing.txt", "other.txt"));
        Assert.True(storage.MoveFolder("dir", "dir2"));

        Assert.Equal("A", File.ReadAllText(temp.Full("moved.txt")));
        Assert.True(File.Exists(temp.Full("b.txt")));
        Assert.True(File.Exists(temp.Full("dir2", "x.txt")));
        Assert.False(Directory.Exists(temp.Full("dir")));
    }

    [Fact]
    public void Delete_RemovesFilesAndFolderTrees()
    {
        using var temp = new TempFolder();
        temp.File("a.txt"); temp.File("b.txt"); temp.File("dir/deep/x.txt");
        var storage = new FileSystemStorage(temp.Root);

        Assert.True(storage.DeleteFiles(new[] { "a.txt" }));
        // DeleteFolders removes dir together with its nested deep folder and file.
        Assert.True(storage.DeleteFolders(new[] { "dir" }));
        Assert.True(storage.CreateFolder("new"));
        // A file already holds this name, so creating a folder there fails.
        Assert.False(storage.CreateFolder("b.txt"));

        Assert.Equal(new[] { "b.txt", "new" }, Directory.EnumerateFileSystemEntries(temp.Root).Select(Path.GetFileName).OrderBy(n => n));
    }
}
