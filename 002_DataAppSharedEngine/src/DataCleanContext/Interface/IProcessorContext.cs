/*
 * Declares what a clean processor works with: an index, a log target, a change monitor, the output
 * stage table and its column collection, and a token processor. It also offers selector lookup by
 * ID and UpdateColumn, which takes an IColumnEx.
 */
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Scripting;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;

namespace DataApp.Shared.Engine.DataCleanContext.Interface
{
    public interface IProcessorContext
    {
        Int32 Index { get; }

        ILogTarget LogTarget { get; }

        IChangeMonitor Monitor { get; }

        StageTable Output { get; }

        DataColumnCollection<DataColumn> OutputColumns { get; }

        TokenProcessor Processor { get; }

        /// <summary>
        /// Both lookups have nullable return types, so callers must handle an ID that matches no
        /// selector.
        /// </summary>
        IColumnSelector? ResolveColumnSelector(
            Guid selectorID);

        IRowSelector? ResolveRowSelector(
            Guid selectorID);

        void UpdateColumn(
            IColumnEx columnSource);
    }
}
