/*
 * Hands out a single target for the whole run: it is created on the first request, reused for
 * every later one, and closed once by Finalise.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Broker.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;

using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Broker.TargetGroup {
	public class TargetFactoryDirect : ITargetFactory {

		private readonly ITargetDescriptor _targetDescriptor;
		private readonly NameValueBagObject _valueBag;
		private readonly ILogTarget _logTarget;
		private ITarget _target;

		internal TargetFactoryDirect(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) {
			_targetDescriptor = targetDescriptor;
			_valueBag = valueBag;
			_logTarget = logTarget;
		}

		public ITargetDescriptor Descriptor => _targetDescriptor;

		/// <summary>
		/// The groupName of the first call names the target. Later calls get the same target
		/// whatever name they pass, and destSchema is used only to open it.
		/// </summary>
		public ITarget ResolveTarget(ITaskMonitor monitor, string groupName, DataColumnCollection<DataColumn> destSchema) {
			if (_target == null) {
				_target = _targetDescriptor.CreateTarget(groupName, _valueBag, _logTarget);
				_target.Open(monitor, destSchema);
			}
			return _target;
		}

		/// <summary>
		/// Clearing the field after closing means a second Finalise does nothing, and a later
		/// ResolveTarget would create a fresh target.
		/// </summary>
		public void Finalise(ITaskMonitor monitor, bool sucessful) {
			if (_target != null) {
				_target.Close(monitor, sucessful);
				_target = null;
			}
		}
	}
}
