/*
 * Declares a container that creates text readers and writers. A reader takes an Encoding, a
 * fallback for encoding detection and a value bag. A writer takes an Encoding, a line separator
 * Format, a compress flag and a value bag.
 */
using static WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
using System;
using System.Text;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    public interface IContainer
    {
        IReaderText CreateReader(
            Encoding encText,
            EncodingSupported encodingDetectFallback,
            NameValueBagObject valueBag);

        IWriterText CreateWriter(
            Encoding encText,
            Format lineSeperator,
            Boolean compress,
            NameValueBagObject valueBag);
    }
}
