/*
 * Couples one source descriptor with one target descriptor, both fixed at construction, and
 * carries a mutable conflict state that DescriptorConflictCheck writes.
 */
using DataApp.Shared.Engine.Exchange.Constant;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Model
{
    public class DescriptorPair
    {
        private readonly ISourceDescriptor _sourceDescriptor;
        private readonly ITargetDescriptor _targetDescriptor;
        /// <summary>
        /// Holds the enum's default value until a conflict check assigns one.
        /// </summary>
        private ConflictState _conflictState;

        public DescriptorPair(ISourceDescriptor sourceDescriptor, ITargetDescriptor targetDescriptor)
        {
            _sourceDescriptor = sourceDescriptor;
            _targetDescriptor = targetDescriptor;
        }

        public ISourceDescriptor Source { get { return _sourceDescriptor; } }
        public ITargetDescriptor Target { get { return _targetDescriptor; } }
        public ConflictState StateConflict { get { return _conflictState; } set { _conflictState = value; } }
    }
}
