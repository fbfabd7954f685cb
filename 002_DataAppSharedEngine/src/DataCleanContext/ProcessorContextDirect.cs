/*
 * Processing context for cleaning that works directly on a StageTable, with the same table serving
 * as both view source and output. It creates a token processor for cell-level tokens and keeps
 * that processor's Column and Row presenters, so the values set here are what token expressions
 * see. Selector lookups are passed on to the executor that owns the context. A data store is
 * created on first use. The context supplies no log target and no change monitor.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataClean.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Scripting.Token;
using DataApp.Shared.Engine.Scripting.Token.Constant;
using DataApp.Shared.Engine.Scripting.Token.Model;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Scripting;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;

namespace DataApp.Shared.Engine.DataCleanContext
{
    public class ProcessorContextDirect : IProcessorContext
    {
        readonly StageTable _viewSource;
        readonly TokenProcessor _tokenProcessor;
        readonly ColumnPresenter _columnModel;
        readonly RowPresenter _rowModel;
        readonly DataCleanExecutorDirect _processorExecutor;
        ContextDataStore _dataStore;

        public ProcessorContextDirect(DataCleanExecutorDirect processorExecutor, StageTable viewSource)
        {
            _processorExecutor = processorExecutor;
            _viewSource = viewSource;
            // The presenters are fetched by name from this processor, so they are the same objects
            // its token evaluation reads.
            _tokenProcessor = TokenMacro.CreateExecution(TokenAreaClean.Cell);
            _columnModel = _tokenProcessor.GetTokenSource<ColumnPresenter>("Column");
            _rowModel = _tokenProcessor.GetTokenSource<RowPresenter>("Row");

            // The row index starts at 0, and Index reports the row presenter's current value.
            _rowModel.Index = 0;
        }

        public StageTable ViewSource
        {
            get
            {
                return _viewSource;
            }
        }

        public DataCleanExecutorDirect CellProcessor
        {
            get
            {
                return _processorExecutor;
            }
        }

        public StageTable Output => _viewSource;
        public WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumnCollection<DataColumn> OutputColumns => _viewSource.Columns;
        public int Index => _rowModel.Index;
        public TokenProcessor Processor => _tokenProcessor;
        public ColumnPresenter ColumnPresenter => _columnModel;
        public RowPresenter RowPresenter => _rowModel;
        /// <summary>
        /// The store is created on first access and then kept for the lifetime of the context.
        /// </summary>
        public ContextDataStore Store => _dataStore ?? (_dataStore = new ContextDataStore());
        /// <summary>
        /// These return null, so users of this context get no log target or change monitor from it.
        /// </summary>
        public ILogTarget LogTarget => null;
        public IChangeMonitor Monitor => null;

        public IRowSelector ResolveRowSelector(Guid selectorID)
        {
            return _processorExecutor.ResolveRowSelector(selectorID);
        }

        public IColumnSelector ResolveColumnSelector(Guid selectorID)
        {
            return _processorExecutor.ResolveColumnSelector(selectorID);
        }

        public void UpdateColumn(IColumnEx columnSource)
        {
            // The presenter index is one-based: a column with Ordinal 0 is exposed as 1.
            _columnModel.Index = columnSource.Ordinal + 1;
            _columnModel.Name = columnSource.Name;
        }
    }
}
