/*
 * Declares an assembly-internal broker. Initialise takes the source stage schema, a target
 * descriptor, a value bag and a log target. ProcessRow takes one SourceData row, and Finalise
 * takes a success flag. Both ProcessRow and Finalise also get the task monitor.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System;

namespace DataApp.Shared.Engine.Exchange.Interface
{
    internal interface IBroker
    {
        void Initialise(
            StageColumnCollection sourceSchema,
            ITargetDescriptor targetDescriptor,
            NameValueBagObject valueBag,
            ILogTarget logTarget);

        void ProcessRow(
            ITaskMonitor monitor,
            SourceData rowData);

        void Finalise(
            ITaskMonitor monitor,
            Boolean bSucessful);
    }
}
