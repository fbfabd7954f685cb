/*
 * Adds text output settings to a target profile: a flag to use the source encoding, a supported
 * encoding, a specific encoding string, a line separator Format and an AppendExtraLine flag.
 */
using static WelmeLio.Core.Text.Extensions.LineBreak;
using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
using System;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ITargetInstanceDescriptorText : ITargetInstanceDescriptor
    {
        Boolean UseSourceEncoding { get; }

        EncodingSupported Encoding { get; }

        String EncodingSpecific { get; }

        Format LineSeperator { get; }

        Boolean AppendExtraLine { get; }
    }
}
