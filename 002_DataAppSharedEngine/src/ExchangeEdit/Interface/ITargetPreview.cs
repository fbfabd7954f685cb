using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    /// <summary>An ITargetPreview interface.
    /// It extends the ITarget interface to allow a preview call before written.</summary>
    public interface ITargetPreview : ITarget, IDisposable
    {
        /// <summary>Preview start.</summary>
        /// <param name="sourceSchema">The source schema.</param>
        void PreviewStart(IColumnCollection sourceSchema);
        /// <summary>
        /// Called once per row, between PreviewStart and PreviewEnd, before any row is written.
        /// </summary>
        void PreviewRow(IColumnCollection sourceSchema, Row dataRow);
        /// <summary>
        /// Closes the preview pass; the caller then opens the target for the real write.
        /// </summary>
        void PreviewEnd(IColumnCollection sourceSchema);
    }
}
