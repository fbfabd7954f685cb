using System;
using System.IO;

namespace DataAppSharedEngine.Tests.Locations;

/// <summary>A fresh folder under the system temp folder, removed on dispose.</summary>
public sealed class TempFolder : IDisposable
{
    public string Root { get; } = Path.Combine(Path.GetTempPath(), "dataapp-" + Guid.NewGuid().ToString("N"));

    public TempFolder() => Directory.CreateDirectory(Root);

    public string Full(params string[] parts) => Path.Combine(Root, Path.Combine(parts));

    /// <summary>Writes a small file (making its folders) and returns the full path.</summary>
    public string File(string relative, string text = "x")
    {
        var full = Path.Combine(Root, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        System.IO.File.WriteAllText(full, text);
        return full;
    }

    public void Dispose()
    {
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
