/*
 * Keeps at most one open target and rotates it when the group name changes. ResolveTarget closes
 * the current target as successful and creates and opens one for the new group, while Finalise
 * closes whatever is still open using the caller's success flag. For groups A, A, B, A the
 * sequence is: open A, reuse A, close A and open B, then close B and open a new A.
 */
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Collections.ValueBag;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Shaper.TargetGroup
{
    /// <summary>
    /// Close current output and advance to a new output when the group changes
    /// </summary>
    public class TargetFactory_Rotary : ITargetFactory
    {
        readonly ITargetDescriptor _targetDescriptor;
        readonly NameValueBagObject _valueBag;
        readonly ILogTarget _logTarget;

        string _groupNameCurrent = null;
        ITarget _target = null;

        public TargetFactory_Rotary(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            _targetDescriptor = targetDescriptor;
            _valueBag = valueBag;
            _logTarget = logTarget;
        }

        public ITargetDescriptor Descriptor
        {
            get { return _targetDescriptor; }
        }

        public ITarget ResolveTarget(DataColumnCollection<DataColumn> destSchema, string groupName)
        {
            // Clear out the current target for rotation
            if (!string.Equals(_groupNameCurrent, groupName) && _target != null)
            {
                // The comparison above is ordinal and case-sensitive, so groups "a" and "A" each
                // get their own target.
                _target.Close(destSchema, true );
                _target = null;
                _groupNameCurrent = null;
            }

            // Ensure that a target exists for writing
            if (_target == null)
            {
                _target = _targetDescriptor.CreateTarget(groupName, _valueBag, _logTarget);
                _target.Open(destSchema);
                // Recording the name after Open lets the next call compare against the group this
                // target was created for.
                _groupNameCurrent = groupName;
            }

            return _target;
        }


        public void Finalise(DataColumnCollection<DataColumn> destSchema, bool sucessful)
        {
            if (_target != null)
            {
                _target.Close(destSchema, sucessful);
                _target = null;
                _groupNameCurrent = null;
            }
        }
    }
}
