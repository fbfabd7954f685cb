/*
 * Declares a factory for output targets. It exposes the target descriptor and resolves an ITarget
 * from a task monitor, a group name and a destination schema. Finalise takes the monitor and a
 * success flag.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;

namespace DataApp.Shared.Engine.Exchange.Broker.Interface
{
    public interface ITargetFactory
    {
        ITargetDescriptor Descriptor { get; }

        /// <summary>
        /// groupName is nullable, so a target can be resolved with no group.
        /// </summary>
        ITarget ResolveTarget(
            ITaskMonitor monitor,
            String? groupName,
            DataColumnCollection<DataColumn> destSchema);

        void Finalise(
            ITaskMonitor monitor,
            Boolean sucessful);
    }
}
