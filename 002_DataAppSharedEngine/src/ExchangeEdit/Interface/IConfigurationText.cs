/*
 * Adds text encoding settings: a nullable chosen encoding, a read-only specific encoding string,
 * and a fallback encoding for auto-detection.
 */
using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    public interface IConfigurationText : IConfiguration, ICloneable
    {
        EncodingSupported? Encoding { get; set; }

        String EncodingSpecific { get; }

        EncodingSupported AutoDetectFallbackEncoding { get; set; }
    }
}
