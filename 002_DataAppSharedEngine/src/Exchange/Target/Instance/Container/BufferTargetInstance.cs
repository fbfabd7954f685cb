/*
 * Acts as a stream container whose text output goes to an in-memory buffer sink. Paths pass
 * through unchanged, and it has no container ID.
 */
using System;

using DataApp.Shared.Engine.Exchange.Target.Common;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.Exchange.Target.Sink;

using WelmeLio.Core.Data.Schema.PropertyType;
using static WelmeLio.Core.Text.Extensions.LineBreak;

using System.Text;


namespace DataApp.Shared.Engine.Exchange.Target.Instance.Container
{
    public class BufferTargetInstance : BaseTargetInstanceDescriptor, ITargetContainerDescriptorStream
    {
        #region ITargetContainerDescriptorStream Members

        /// <summary>
        /// Always reads null, and any value assigned is discarded.
        /// </summary>
        public Guid? ContainerID { get { return null; } set { } }

        public string RebaseTargetPath(string strFileName)
        {
            // Returns the name as given, with no rebasing.
            return strFileName;
        }

        public ISinkBinary CreateSink(string strFileName)
        {
            return null;
        }

        public ISinkText CreateSink(string strFileName, Encoding encText, Format lineSeperator)
        {
            // The file name and line separator are ignored; only the encoding reaches the buffer.
            return new SinkText_Buffer(encText);
        }
        #endregion
    }
}
