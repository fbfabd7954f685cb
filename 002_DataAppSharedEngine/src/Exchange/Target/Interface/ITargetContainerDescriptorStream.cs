/*
 * Adds file sinks to a target container. One call rebases a file name to a target path. The
 * CreateSink overloads make a binary sink, or a text sink with an Encoding and a line separator
 * Format.
 */
using static WelmeLio.Core.Text.Extensions.LineBreak;
using System;
using System.Text;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ITargetContainerDescriptorStream : ITargetContainerDescriptor
    {
        string RebaseTargetPath(
            String strFileName);

        ISinkBinary CreateSink(
            String strFileName);

        ISinkText CreateSink(
            String strFileName,
            Encoding encText,
            Format lineSeperator);
    }
}
