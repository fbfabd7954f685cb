/*
 * Tests for DataProfileCollection: the built-in default profiles, ordinal renumbering, change
 * tracking, file round trips, lookup by path or extension, and per-user load, save and merge. Load
 * and save go through extension methods on IAppEnvironmentService, which the Environment stub
 * satisfies with a temp UserDataPath. Every test works in its own TempFolder, which is disposed at
 * the end.
 */
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.Constant;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.Engine.Helper;
using DataAppSharedEngine.Tests.Locations;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using Xunit;

namespace DataAppSharedEngine.Tests.FormatList;

public class DataProfileTests
{
    private sealed class Environment(string userDataPath) : IAppEnvironmentService
    {
        public string UserDataPath { get; } = userDataPath;
    }

    /// <summary>
    /// Starts from an empty collection, so the result holds only the defaults.
    /// </summary>
    private static DataProfileCollection Defaults()
    {
        var profiles = new DataProfileCollection();
        profiles.ResetDefaults();
        return profiles;
    }

    [Fact]
    public void ResetDefaults_EightProfilesWithOneClipboardDefault()
    {
        var profiles = new DataProfileCollection();
        profiles.Add("Mine");

        // ResetDefaults drops the profile added just before, since the assertion lists only the
        // eight default names.
        profiles.ResetDefaults();

        // Names may repeat, ordinals run 0 to 7 in list order, and the clipboard default is the
        // second "Tab Separated" at index 4. GetAllExtensions returns five distinct extensions.
        Assert.Equal(new[] { "Comma Separated", "Comma Separated", "Pipe Separated", "Tab Separated", "Tab Separated", "Text File", "Text Only", "Text Only" },
                     profiles.Select(p => p.Name));
        Assert.Equal(Enumerable.Range(0, 8), profiles.Select(p => p.Ordinal));
        Assert.Same(profiles[4], profiles.FindClipboardDefault());
        Assert.Equal(new[] { "csv", "psv", "tsv", "tab", "txt" }, profiles.GetAllExtensions());
    }

    [Fact]
    public void ClipboardDefault_OnAProfileAfterARemovedOne()
    {
        var profiles = Defaults();
        profiles.RemoveAt(0);

        // After the removal the old default sits at index 3. The test expects the newly flagged
        // profile at index 5 to be the one found.
        profiles[5].ClipboardDefault = true;

        Assert.Equal(Enumerable.Range(0, 7), profiles.Select(p => p.Ordinal));
        Assert.Same(profiles[5], profiles.FindClipboardDefault());
    }

    [Fact]
    public void HasChanged_AfterAFieldEditOfALoadedProfile()
    {
        var profiles = new DataProfileCollection();
        profiles.SetFromCopy(Defaults());
        // ResetChanged sets the baseline after the copy, so only the later field edit can report a
        // change.
        profiles.ResetChanged();

        // Editing a field on one profile must make the collection report a change.
        profiles[1].FieldSeparate = ";";

        Assert.True(profiles.HasChanged());
    }

    [Fact]
    public void ToFileFromFile_KeepsEveryProfile()
    {
        using var temp = new TempFolder();
        var profiles = Defaults();
        profiles[2].EscapeCharacter = "\\";

        DataProfileCollection.ToFile(profiles, temp.Full("p.json"), true);
        var read = DataProfileCollection.FromFile(temp.Full("p.json"));

        Assert.Equal(profiles.Select(p => p.DisplayName), read.Select(p => p.DisplayName));
        Assert.Equal(profiles.Select(p => p.FieldSeparate), read.Select(p => p.FieldSeparate));
        // The name indexer is case-insensitive: "pipe separated" finds "Pipe Separated".
        Assert.Equal("\\", read["pipe separated"].EscapeCharacter);
        Assert.True(read[4].ClipboardDefault);
        Assert.Equal(Enumerable.Range(0, 8), read.Select(p => p.Ordinal));
    }

    /// <summary>
    /// Extension matching ignores case, a trailing ".gz" is skipped to reach "tab", and an unknown
    /// extension gives a profile named "Default" plus the extension.
    /// </summary>
    [Theory]
    [InlineData("in/data.CSV", "Comma Separated")]
    [InlineData("data.tab.gz", "Tab Separated")]
    [InlineData("data.xyz", "Default xyz")]
    public void FindFromPath_ByExtensionOrKnownDefault(string path, string expected)
    {
        Assert.Equal(expected, Defaults().FindFromPath(path).Name);
    }

    [Fact]
    public void FindFromExtension_CleansTheExtension()
    {
        // The leading dot and upper case are removed before matching "psv".
        var found = Defaults().FindFromExtension(".PSV");
        Assert.Equal(("Pipe Separated", "|"), (found.Name, found.FieldSeparate));
    }

    [Fact]
    public void LoadProfiles_DefaultsWhenNothingStoredThenWhatWasSaved()
    {
        using var temp = new TempFolder();
        var environment = new Environment(temp.Full("user"));

        // With nothing stored the eight defaults are returned and not marked as changed.
        var loaded = environment.LoadProfiles();
        Assert.Equal(8, loaded.Count);
        Assert.False(loaded.HasChanged());

        loaded.RemoveAt(0);
        environment.SaveProfiles(loaded);

        Assert.Equal(7, environment.LoadProfiles().Count);
    }

    [Fact]
    public void LoadProfilesMerge_UpdateReplacesByNameAndAddsNew()
    {
        using var temp = new TempFolder();
        var environment = new Environment(temp.Full("user"));
        environment.SaveProfiles(Defaults());
        var update = new DataProfileCollection();
        update.Add("Pipe Separated").FieldSeparate = ";";
        update.Add("Semicolons").FileEnable = true;
        DataProfileCollection.ToFile(update, temp.Full("update.json"), false);

        // UpdateTarget replaces "Pipe Separated" in place, keeping ordinal 2, and appends
        // "Semicolons" at index 8. The merged list is saved, which is why LoadProfiles then gives
        // 9.
        var merged = environment.LoadProfilesMerge(temp.Full("update.json"), ImportMergeMode.UpdateTarget);

        Assert.Equal(9, merged.Count);
        Assert.Equal(";", merged[2].FieldSeparate);
        Assert.Equal(2, merged[2].Ordinal);
        Assert.Equal("Semicolons", merged[8].Name);
        Assert.Equal(9, environment.LoadProfiles().Count);

        // ResetTarget keeps only the update file's two profiles and saves them too.
        var reset = environment.LoadProfilesMerge(temp.Full("update.json"), ImportMergeMode.ResetTarget);

        Assert.Equal(new[] { "Pipe Separated", "Semicolons" }, reset.Select(p => p.Name));
        Assert.Equal(2, environment.LoadProfiles().Count);
    }
}
