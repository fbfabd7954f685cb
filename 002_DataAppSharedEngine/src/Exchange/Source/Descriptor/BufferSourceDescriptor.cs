/*
 * Describes a source whose rows come from an in-memory table held by a BufferTableSourceContainer,
 * with no per-source settings beyond the base. CreateSource wraps this descriptor in a
 * SourceTableBuffer and ignores the log target.
 */
using System;

using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.TableSupplier;

using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor {
    public class BufferSourceDescriptor : BaseSourceDescriptor<BufferTableSourceContainer, BufferSourceInstance> {
        /// <summary>
        /// The base receives an empty location and the fixed name "Table Buffer" in place of a path
        /// and file name.
        /// </summary>
        public BufferSourceDescriptor(BufferTableSourceContainer container, BufferSourceInstance instance)
            : base(container, instance, string.Empty, "Table Buffer") { }
        public override ISource CreateSource(ILogTarget logTarget) {
            return new SourceTableBuffer(this);
        }
    }
}
