/*
 * Keeps at most one open target at a time and ties it to the group name it was created for. When a
 * different group is requested, the current target is closed as successful and a new one is
 * created and opened. Finalise closes whatever is left using the caller's success flag.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Broker.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Broker.TargetGroup
{
    public class TargetFactoryRotary: ITargetFactory
    {
        #region FIELDS

        private readonly ITargetDescriptor _targetDescriptor;
        private readonly NameValueBagObject _valueBag;
        private readonly ILogTarget _logTarget;
        /// <summary>
        /// Group of the open target; it is null whenever no target is open.
        /// </summary>
        private string _groupNameCurrent;
        private ITarget _target;

        #endregion FIELDS
        #region CONSTRUCTION

        internal TargetFactoryRotary
        (
            ITargetDescriptor targetDescriptor,
            NameValueBagObject valueBag,
            ILogTarget logTarget
        ) {

            _targetDescriptor = targetDescriptor;
            _valueBag     = valueBag;
            _logTarget    = logTarget;
        }

        #endregion CONSTRUCTION
        #region ITargetFactory

        public ITargetDescriptor Descriptor => _targetDescriptor;

        public ITarget ResolveTarget(ITaskMonitor monitor, string groupName, DataColumnCollection<DataColumn> destSchema)
        {
            // string.Equals is an ordinal comparison that accepts nulls. For groups "A", "A", "B",
            // the first target is reused once, then closed when "B" arrives.
            if (!string.Equals(_groupNameCurrent, groupName) && _target != null)
            {
                // The target is closed as successful on every group switch, whatever happens
                // later.
                _target.Close(monitor, true);
                _target = null;
                _groupNameCurrent = null;
            }

            if (_target == null)
            { 
                _target = _targetDescriptor.CreateTarget(groupName, _valueBag, _logTarget);
                // The schema from the call that creates the target is used. Later calls for the
                // same group pass a schema that is ignored.
                _target.Open(monitor, destSchema);
                _groupNameCurrent = groupName;
            }
            return _target;
        }

        public void Finalise(ITaskMonitor monitor, bool sucessful)
        {
            // When no target is open this does nothing, so calling Finalise twice is harmless.
            if (_target != null)
            {
                _target.Close(monitor, sucessful);
                _target = null;
                _groupNameCurrent = null;
            }
        }

        #endregion ITargetFactory
    }
}
