/*
 * Holds the staging state for one row at a time: the source column schema, a one-row output table
 * and a list of maps from source columns to output columns. UpdateSourceColumns has to run first.
 * It copies the schema into both column sets and builds one copy map per column. SetSourceRow then
 * empties the output, creates a row from the source row and lets each map write its cells into
 * that row.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataCleanContext
{
    public class DataStage
    {
        private readonly StageColumnCollection _sourceColumns;
        private readonly StageTable _storeOutput;

        private readonly ColumnMapCollection _columnMap = new ColumnMapCollection();

        #region Constructors

        public DataStage()
        {
            _sourceColumns = new StageColumnCollection();
            _storeOutput = new StageTable();
        }

        #endregion
        #region Properties

        public StageColumnCollection SourceColumns
        {
            get { return _sourceColumns; }
        }

        public StageTable Output
        {
            get { return _storeOutput; }
        }

        public ColumnMapCollection ColumnMap
        {
            get { return _columnMap; }
        }

        #endregion

        #region Methods

        public void UpdateSourceColumns(StageColumnCollection sourceSchema)
        {
            // Both column sets receive the same schema, so index i refers to matching columns in
            // each, which InitialiseMap relies on.
            _sourceColumns.AddShadowCopy(sourceSchema);
            _storeOutput.Columns.AddShadowCopy(sourceSchema);

            InitialiseMap();
        }

        public void SetSourceRow(SourceData rowDataSource)
        {
            _storeOutput.Empty();
            // The source is cast with as, so a source that is not a StageRow passes null to
            // CreateRow.
            StageRow outputRow = Output.CreateRow(rowDataSource.Source as StageRow, false);

            _storeOutput.Rows.Add(outputRow);

            foreach (ColumnMap_Base columnMap in _columnMap)
            {
                columnMap.ProcessColumn(rowDataSource.Cells, outputRow);
            }
        }

        private void InitialiseMap()
        {
            // Pairs columns by position and appends the maps; existing maps are kept.
            for (int columnIndex = 0; columnIndex < _storeOutput.Columns.Count; columnIndex++)
            {
                _columnMap.Add(new ColumnMap_CopySource(_sourceColumns[columnIndex], _storeOutput.Columns[columnIndex]));
            }
        }

        #endregion
    }
}
