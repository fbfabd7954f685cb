/*
 * Keeps one target per group name, opening each one on first use and capping how many stay open at
 * once. ResolveTarget looks a name up in a dictionary of every target created and moves its node
 * to the front of a most-recently-used list of open targets. When that list grows past its cap,
 * the least recently used targets leave the list and are suspended if they support it. Finalise
 * resumes and closes every target ever created, then empties both collections.
 */
using System.Collections.Generic;

using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Broker.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;

using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Broker.TargetGroup {
	public class TargetFactoryGroup : ITargetFactory {

		private readonly ITargetDescriptor _targetDescriptor;
		private readonly NameValueBagObject _valueBag;
		private readonly ILogTarget _logTarget;

		private readonly LinkedList<ITarget> _linkedListUsed;
		private readonly Dictionary<string, LinkedListNode<ITarget>> _dictOutputs;

		/// <summary>
		/// This caps the length of the linked list, and CloseOverflow enforces it. With ten targets
		/// open, opening an eleventh suspends the one used longest ago.
		/// </summary>
		const int MAX_OPEN = 10;
		const int MAX_TOTAL = 1000;

		internal TargetFactoryGroup(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) {
			_targetDescriptor = targetDescriptor;
			_valueBag = valueBag;
			_logTarget = logTarget;
			_linkedListUsed = new LinkedList<ITarget>();
			_dictOutputs = new Dictionary<string, LinkedListNode<ITarget>>();
		}

		public ITargetDescriptor Descriptor => _targetDescriptor;

		public ITarget ResolveTarget(ITaskMonitor monitor, string groupName, DataColumnCollection<DataColumn> destSchema) {
			LinkedListNode<ITarget> node;
			// Stays true when the node was not in the open list (a new target, or one dropped
			// earlier), since only then does adding it grow the list and need an overflow check.
			bool bMoveNode = true;

			// The dictionary holds every target ever opened; the linked list holds only the open
			// ones, with the most recently used first. The ungrouped output (null) is kept under
			// the empty name, which names the same file or table.
			if (!_dictOutputs.TryGetValue(groupName ?? string.Empty, out node)) {
				ITarget newTarget = _targetDescriptor.CreateTarget(groupName, _valueBag, _logTarget);
				newTarget.Open(monitor, destSchema);

				node = new LinkedListNode<ITarget>(newTarget);

				// new target
				_dictOutputs[newTarget.GroupName ?? string.Empty] = node;

				_linkedListUsed.AddFirst(node);
			} else {
				TargetResume(node.Value);

				// A null List means CloseOverflow dropped the node. An open node is unlinked first
				// because AddFirst rejects a node that already belongs to a list.
				if (node.List != null) {
					_linkedListUsed.Remove(node);
					bMoveNode = false;
				}
				_linkedListUsed.AddFirst(node);
			}

			if (bMoveNode) {
				CloseOverflow();
			}

			return node.Value;
		}

		public void Finalise(ITaskMonitor monitor, bool sucessful) {
			ITarget target;
			foreach (KeyValuePair<string, LinkedListNode<ITarget>> pair in _dictOutputs) {
				target = pair.Value.Value;
				// Suspended targets are resumed before Close. Targets that are not
				// ITargetInteruptable were never suspended and stayed open after leaving the list.
				TargetResume(target);

				target.Close(monitor, sucessful);
			}

			_dictOutputs.Clear();
			_linkedListUsed.Clear();
		}


		private void CloseOverflow() {
			while (_linkedListUsed.Count > MAX_OPEN) {
				LinkedListNode<ITarget> lastNode = _linkedListUsed.Last;
				ITarget target = lastNode.Value;

				_linkedListUsed.Remove(lastNode);

				TargetSuspend(target);
			}
		}

		private void TargetSuspend(ITarget target) {
			ITargetInteruptable interruptableTarget = target as ITargetInteruptable;
			if (interruptableTarget != null) {
				interruptableTarget.Suspend();
			}
		}

		private void TargetResume(ITarget target) {
			ITargetInteruptable interruptableTarget = target as ITargetInteruptable;
			if (interruptableTarget != null) {
				interruptableTarget.Resume();
			}

		}
	}
}
