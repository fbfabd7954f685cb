/*
 * Lazily creates and opens one target on the first ResolveTarget call and hands that same target
 * back on every later call, whatever group name is passed, until Finalise closes it. A
 * ResolveTarget call after Finalise creates and opens a new one.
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
    /// Render the complete target output
    /// </summary>
    public class TargetFactory_Direct : ITargetFactory
    {
        readonly ITargetDescriptor _targetDescriptor;
        readonly NameValueBagObject _valueBag;
        readonly ILogTarget _logTarget;
        ITarget _target = null;

        public TargetFactory_Direct(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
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
            // Only the first call's groupName and destSchema reach CreateTarget and Open. For
            // example, calls with groups A then B both return the target opened for A.
            if (_target == null)
            {
                _target = _targetDescriptor.CreateTarget(groupName, _valueBag, _logTarget);
                _target.Open(destSchema);
            }

            return _target;
        }

        public void Finalise(DataColumnCollection<DataColumn> destSchema, bool sucessful)
        {
            if (_target != null)
            {
                _target.Close(destSchema, sucessful);
                // Clearing the field keeps a second Finalise from closing the same target again.
                _target = null;
            }
        }
    }
}
