/*
 * Adds stream creation to a source container: a binary reader with a flag for caching the stream,
 * or a text reader. Both take a source descriptor and a value bag.
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    public interface ISourceContainerDescriptorStream : ISourceContainerDescriptor
    {
        IBinaryReader CreateReader(
            ISourceDescriptor sourceDescriptor,
            Boolean cacheStream,
            NameValueBagObject valueBag);

        ITextReader CreateReaderText(
            ISourceDescriptor sourceDescriptor,
            NameValueBagObject valueBag);
    }
}
