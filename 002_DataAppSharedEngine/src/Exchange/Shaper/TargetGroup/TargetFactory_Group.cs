using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Collections.ValueBag;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.Exchange.Shaper.TargetGroup
{
    /// <summary>
    /// Output into muliple groupings in a LRU cache and close output when it gets too old
    /// </summary>
    public class TargetFactory_Group : ITargetFactory
    {
        readonly ITargetDescriptor _targetDescriptor;
        readonly NameValueBagObject _valueBag;
        readonly ILogTarget _logTarget;


        /// <summary>
        /// The front of the list holds the most recently used target. A node that has been dropped
        /// from the list (List == null) is a suspended target that is still kept in _dictOutputs.
        /// </summary>
        readonly LinkedList<ITarget> _linkedListUsed;
        readonly Dictionary<string, LinkedListNode<ITarget>> _dictOutputs;

        /// <summary>
        /// Only MAX_OPEN targets stay resumed. MAX_TOTAL is not used in this class.
        /// </summary>
        const int MAX_OPEN = 100;
        const int MAX_TOTAL = 2500;

        public TargetFactory_Group(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            _targetDescriptor = targetDescriptor;
            _valueBag = valueBag;
            _logTarget = logTarget;

            _linkedListUsed = new LinkedList<ITarget>();
            // Group names are matched ignoring case under the current culture, so "A" and "a"
            // share one target.
            _dictOutputs = new Dictionary<string, LinkedListNode<ITarget>>(System.StringComparer.CurrentCultureIgnoreCase);
        }

        public ITargetDescriptor Descriptor
        {
            get { return _targetDescriptor; }
        }



        public ITarget ResolveTarget(DataColumnCollection<DataColumn> destSchema, string groupName)
        {
            // Find group output, stop it when open
            LinkedListNode<ITarget> linkedListNodeTarget;
            bool bIsNew = true;

            // Ok, doesn't exist.  Create if it doesn't exists
            if (!_dictOutputs.TryGetValue(groupName, out linkedListNodeTarget))
            {
                ITarget target = _targetDescriptor.CreateTarget(groupName, _valueBag, _logTarget);
                target.Open(destSchema);

                // Create the node if new
                linkedListNodeTarget = new LinkedListNode<ITarget>(target);
                // The key is the target's own GroupName, not the groupName that was asked for. If
                // they differ, the next lookup misses and creates another target.
                _dictOutputs[target.GroupName] = linkedListNodeTarget;
                _linkedListUsed.AddFirst(linkedListNodeTarget);

                // Note was Added NOT PROCESSED
            }
            else
            {
                // -- ensure is opened --
                // Ok exists,
                // IF closed, open
                // IF ready, ignore

                TargetResume(linkedListNodeTarget.Value);

                // Now, is it currently being used?
                if(linkedListNodeTarget.List != null)
                { 
                    // A node that is still in the list is only moved to the front, so nothing new
                    // was resumed and no eviction is needed.
                    _linkedListUsed.Remove(linkedListNodeTarget);
                    bIsNew = false; 
                }

                // Push to the front
                _linkedListUsed.AddFirst(linkedListNodeTarget);
            }

            // Eviction runs only when the resolve brought a target into the list, either newly
            // created or resumed from suspension.
            if (bIsNew)
            {
                // Close overflow (which is everything else)
                CloseOverflow();
            }

            // Return the target
            return linkedListNodeTarget.Value;
        }

        /// <summary>
        /// Finalise Everything
        /// </summary>
        /// <param name="destSchema"></param>
        /// <param name="sucessful"></param>
        public void Finalise(DataColumnCollection<DataColumn> destSchema, bool sucessful)
        {
            ITarget target;
            foreach (var foundEntry in _dictOutputs)
            {
                target = foundEntry.Value.Value;

                // Suspended targets are resumed before closing, so every target that was ever
                // opened gets Close exactly once.
                TargetResume(target);
                target.Close(destSchema, sucessful);
            }

            _dictOutputs.Clear();
            _linkedListUsed.Clear();

        }

        /// <summary>
        /// Close the overflow outputs that I don't care about
        /// </summary>
        void CloseOverflow()
        {
            // Up to my max-open capacity, close everything else
            while (_linkedListUsed.Count > MAX_OPEN)
            {
                LinkedListNode<ITarget> linkedListNodeTarget;
                linkedListNodeTarget = _linkedListUsed.Last;
                ITarget target = linkedListNodeTarget.Value;
                // The least recently used target is taken off the list but stays in _dictOutputs,
                // so it can be resumed later and still gets closed by Finalise.
                _linkedListUsed.Remove(linkedListNodeTarget);

                TargetSuspend(target);
            }
        }
        void TargetSuspend(ITarget target) 
        {
            // Targets that are not ITargetInteruptable stay open even when evicted, so the open
            // count is not capped for them.
            if (target is ITargetInteruptable targetInt)
            {
                targetInt.Suspend();
            }
        }
        void TargetResume(ITarget target) 
        {
            if (target is ITargetInteruptable targetInt)
            {
                targetInt.Resume();
            }
        }

    }
}
