using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.Exchange.Broker.Factory;
using DataApp.Shared.Engine.Exchange.Broker.Interface;
using DataApp.Shared.Engine.Exchange.Interface;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Interface;

using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Broker {
	/// <summary>
	/// Sends each source row through the cleaning processors and writes the result to one target,
	/// or to one target per group when the file is split.
	/// </summary>
	public class DataBroker : IBroker {

		private readonly DataCleanExecutor _processorExecutor;
		private readonly DataStage _dataStage;
		private readonly ProcessorContext _processorContext;

		private ITargetFactory _targetFactory;
		private IRowSelector _rowSelectorGroup;

		public DataBroker(DataCleanExecutor processorExecutor) {
			_processorExecutor = processorExecutor ?? new DataCleanExecutor();
			_dataStage = new DataStage();
			_processorContext = new ProcessorContext(_processorExecutor, _dataStage);
		}

		public ChangeMonitorTrack Monitor {
			get => _processorContext.Monitor as ChangeMonitorTrack;
			set => _processorContext.Monitor = value;
		}

		public void Initialise(StageColumnCollection sourceSchema, ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) {
			_processorContext.LogTarget = logTarget;

			// Grouping is used only when the profile asks for a split, the target supports groups
			// and a group row selector is found. In every other case one direct target is used.
			if (targetDescriptor.Profile != null && targetDescriptor.Profile.SplitFile && targetDescriptor.SupportGroups) {
				_rowSelectorGroup = _processorExecutor.FindGroupRowSelector(targetDescriptor.Profile.SplitRowSelectorID);
				if (_rowSelectorGroup == null) {
					logTarget.WriteWarning($"Split file enabled for '{targetDescriptor.Location}' but no Row Selector Group configured.", GetType().Name, targetDescriptor.Name);
				}
			}

			if (_rowSelectorGroup == null) {
				_targetFactory = new TargetGroup.TargetFactoryDirect(targetDescriptor, valueBag, logTarget);
			} else {
				// A selector that cannot group rows (the Header selector) has no factory: write to one target.
				_targetFactory = TargetFactoryFactory.CreateTargetFactory(_rowSelectorGroup, targetDescriptor, valueBag, logTarget)
					?? new TargetGroup.TargetFactoryDirect(targetDescriptor, valueBag, logTarget);
			}

			// Initialise all the Processors
			_processorExecutor.Initialise(_processorContext);

			_dataStage.UpdateSourceColumns(sourceSchema);

			// Create the Column Map between Source & Output. Also adjust Source names
			_processorExecutor.ExecuteColumnNameActions(_processorContext);

			// Finalise the Column Map. Adjust Lengths and Types
			_processorExecutor.ExecuteColumnActions(_processorContext, sourceSchema, _dataStage.ColumnMap);
		}

		public void ProcessRow(ITaskMonitor monitor, SourceData rowDataSource) {
			_dataStage.SetSourceRow(rowDataSource);
			// Selectors are reset for every row so that state from one row cannot affect the next.
			_processorExecutor.ResetRowSelectors();
			_processorExecutor.ExecuteRowActions(_processorContext);
			_processorExecutor.ExecuteCellActions(_processorContext);
			
			// The group name is taken from the first output row only, and all output rows for this
			// source row go to the same target. Without a group selector the name passed on is
			// whatever CleanGroupName returns for null. With grouping on and every row deleted
			// there is no row to name a group and nothing to write.
			if (_rowSelectorGroup == null || _dataStage.Output.Rows.Count > 0) {
				string groupName = _targetFactory.Descriptor.CleanGroupName(_rowSelectorGroup?.MakeGroupName(_processorContext, _dataStage.Output.Rows[0]));
				ITarget target = _targetFactory.ResolveTarget(monitor, groupName, _dataStage.Output.Columns);

				foreach (StageRow row in _dataStage.Output.Rows) {
					target.WriteRow(monitor, _dataStage.Output.Columns, row);
				}
			}

			_processorContext.IncrementRow();
			monitor.IncRowCount();
		}


		public void Finalise(ITaskMonitor monitor, bool bSuccessful) {
			_targetFactory?.Finalise(monitor, bSuccessful);
			_processorExecutor.Finalize(_processorContext);
		}
	}
}
