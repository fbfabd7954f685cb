/*
 * Gives rule processors one place to reach the staged output table, selector lookup, a log target,
 * a change monitor and a token processor for cell scripting. The constructor creates the token
 * processor and takes its Column and Row token sources by name. IncrementRow and UpdateColumn then
 * update those sources as processing moves through the data. Selector lookups are passed through
 * to the executor.
 */
using System;
using DataApp.Shared.Engine.Scripting.Token.Constant;
using DataApp.Shared.Engine.Scripting.Token.Model;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Scripting;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using TokenMacro = DataApp.Shared.Engine.Scripting.Token.TokenMacro;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataCleanContext
{
    public class ProcessorContext : IProcessorContext
    {
        private readonly DataClean.DataCleanExecutor _processorExecutor;
        private readonly DataStage _dataStage;
        private readonly TokenProcessor _tokenProcessor;
        private readonly ColumnPresenter _columnModel;
        private readonly RowPresenter _rowModel;

        private ILogTarget _logTarget;
        private IChangeMonitor _changeMonitor;

        #region Constructors

        public ProcessorContext(DataClean.DataCleanExecutor processorExecutor, DataStage dataStage)
        {
            _processorExecutor = processorExecutor;
            _dataStage = dataStage;

            _tokenProcessor = TokenMacro.CreateExecution(TokenAreaClean.Cell);

            _columnModel = TokenMacro.GetTokenSource<ColumnPresenter>(_tokenProcessor, "Column");
            _rowModel = TokenMacro.GetTokenSource<RowPresenter>(_tokenProcessor, "Row");

            // The row index starts at 0, and only IncrementRow changes it afterward.
            _rowModel.Index = 0;
        }

        #endregion
        #region Properties
        #region IProcessorContext Members - Data

        public StageTable Output
        {
            get { return _dataStage.Output; }
        }

        public DataColumnCollection<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> OutputColumns
        {
            get { return _dataStage.Output.Columns; }
        }

        #endregion
        #region IProcessorContext Members - Template

        /// <summary>
        /// Reads the current row index from the Row token source.
        /// </summary>
        public int Index
        {
            get { return _rowModel.Index; }
        }

        public TokenProcessor Processor
        {
            get { return _tokenProcessor; }
        }

        #endregion
        #region IProcessorContext Members - Other

        /// <summary>
        /// LogTarget and Monitor stay null until a caller assigns them.
        /// </summary>
        public ILogTarget LogTarget
        {
            get { return _logTarget; }
            set { _logTarget = value; }
        }

        public IChangeMonitor Monitor
        {
            get { return _changeMonitor; }
            set { _changeMonitor = value; }
        }

        #endregion
        #endregion

        #region Methods

        #region IProcessorContext Members - Selector Resolution

        /// <summary>
        /// Both lookups pass straight to the executor, and whatever it returns for an unknown ID is
        /// returned unchanged.
        /// </summary>
        public IRowSelector ResolveRowSelector(Guid selectorID)
        {
            return _processorExecutor.ResolveRowSelector(selectorID);
        }

        public IColumnSelector ResolveColumnSelector(Guid selectorID)
        {
            return _processorExecutor.ResolveColumnSelector(selectorID);
        }

        #endregion
        #region IProcessorContext Members - Template

        public void IncrementRow()
        {
            _rowModel.Index++;
        }

        public void UpdateColumn(IColumnEx columnSource)
        {
            // The column token is 1-based: ordinal 0 becomes index 1. The row index, by contrast,
            // starts at 0.
            _columnModel.Index = columnSource.Ordinal + 1;
            _columnModel.Name = columnSource.Name;
        }
        #endregion
        #endregion
    }
}
