/*
 * Describes an HTML source by local path and file name, with settings from an HTMLSourceInstance;
 * CreateSource returns a SourceHTML that reports to the given log target.
 */
using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.TableSupplier;

using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor {
    public class HTMLSourceDescriptor : BaseSourceDescriptorText<BaseSourceContainerDescriptor, HTMLSourceInstance> {
        /// <summary>
        /// Path and file name go to the base constructor unchanged and in that order.
        /// </summary>
        public HTMLSourceDescriptor(BaseSourceContainerDescriptor container, HTMLSourceInstance instance, string strLocalPath, string strFileName)
            : base(container, instance, strLocalPath, strFileName) { }
        public override ISource CreateSource(ILogTarget logTarget) {
            return new SourceHTML(this, logTarget);
        }
    }
}
