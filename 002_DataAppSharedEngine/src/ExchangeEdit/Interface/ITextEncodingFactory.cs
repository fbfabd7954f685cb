using WelmeLio.Core.Text.TextFile;
using System;
using System.Text;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    /// <summary>
    /// Describes a text encoding choice and builds the matching Encoding.
    /// </summary>
    public interface ITextEncodingFactory : ICloneable
    {
        /// <summary>
        /// The selected encoding; EncodingSpecific refines it for specific options.
        /// </summary>
        TextFileEncoding.EncodingSupported Encoding { get; }
        /// <summary>Gets the encoding specific. Relevant when EncodingSupported has specific option</summary>
        /// <value>The encoding specific.</value>
        string? EncodingSpecific { get; }

        /// <summary>
        /// Builds an Encoding from the current settings.
        /// </summary>
        Encoding CreateEncoding();
    }
}
