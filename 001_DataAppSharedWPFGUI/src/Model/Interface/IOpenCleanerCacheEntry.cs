/*
 * Cache entry for an open cleaner: a nullable reference id, a file name and an embedded flag,
 * released through Dispose.
 */
using System;

namespace DataApp.Shared.WPFGUI.Model.Interface
{
    public interface IOpenCleanerCacheEntry : IDisposable
    {
        Guid? ReferenceID { get; }
        string FileName { get; }
        bool IsEmbedded { get; }
    }
}
