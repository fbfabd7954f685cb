/*
 * Describes a CSV file source by local path and file name, with parsing settings from a
 * CSVSourceInstance; CreateSource returns a SourceCSV that reports to the given log target.
 */
using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.TableSupplier;

using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor {
    public class CSVSourceDescriptor : BaseSourceDescriptorText<BaseSourceContainerDescriptor, CSVSourceInstance> {
        /// <summary>
        /// Path and file name go to the base constructor unchanged and in that order.
        /// </summary>
        public CSVSourceDescriptor(BaseSourceContainerDescriptor container, CSVSourceInstance instance, string strLocalPath, string strFileName)
            : base(container, instance, strLocalPath, strFileName) { }
        public override ISource CreateSource(ILogTarget logTarget) {
            return new SourceCSV(this, logTarget);
        }
    }
}
