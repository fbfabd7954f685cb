/*
 * Read-only view of an open cleaner reference, released through Dispose.
 */
using System;

namespace DataApp.Shared.WPFGUI.Model.Interface
{
    public interface IOpenCleanerRef : IDisposable
    {
        Guid? ReferenceID { get; }
        string? FileName { get; }
        bool IsEmbedded { get; }
    }
}
