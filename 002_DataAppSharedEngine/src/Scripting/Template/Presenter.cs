/*
 * Exposes a column set, table names and a moving current row to merge templates, and formats every
 * name through a swappable output dialect. The column lists are built lazily from the source
 * collection on first read and then cached, so columns added to the source afterwards do not
 * appear. Rows is a single RowPresenter that MoveNext advances: the caller feeds rows one at a
 * time, and Rows always reflects the latest one. Dialect is read on every format call, so
 * assigning it after the lists are built still changes their output.
 */
using DataApp.Shared.Engine.Scripting.Dialect;
using DataApp.Shared.Engine.Scripting.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DataApp.Shared.Engine.Scripting.Template
{
    public class Presenter<TColumn>
        where TColumn : class, IDataColumn
    {
        private readonly IDataColumnCollection _sourceColumns;
        private IOutputDialect _outputDialect;

        private ReadOnlyCollection<ColumnPresenter<TColumn>> _columns;
        private ReadOnlyCollection<ColumnPresenter<TColumn>> _keyColumns;
        private ReadOnlyCollection<ColumnPresenter<TColumn>> _dataColumns;

        private readonly RowPresenter<TColumn> _rowPresenter;
        private string _tableSchema = string.Empty;
        private string _tableName = string.Empty;

        public Presenter(IDataColumnCollection sourceColumns)
        {
            _sourceColumns = sourceColumns;
            _rowPresenter = new RowPresenter<TColumn>(this);
        }

        public IOutputDialect Dialect
        {
            get
            {
                // When no dialect is set, or after null is assigned, a default dialect is created
                // and kept.
                if (_outputDialect == null)
                {
                    _outputDialect = new DialectDefault();
                }

                return _outputDialect;
            }

            set
            {
                _outputDialect = value;
            }
        }

        public string TableSchema
        {
            get
            {
                // A null or empty schema reads as dbo, and that default is stored until a
                // non-empty value is assigned.
                if (string.IsNullOrEmpty(_tableSchema))
                {
                    _tableSchema = "dbo";
                }

                return Dialect.FormatName(_tableSchema);
            }

            set
            {
                _tableSchema = value;
            }
        }

        public string TableName
        {
            get
            {
                // An unset table name stays empty and is passed to the dialect as an empty string.
                return Dialect.FormatName(_tableName);
            }

            set
            {
                _tableName = value;
            }
        }

        public ReadOnlyCollection<ColumnPresenter<TColumn>> Columns
        {
            get
            {
                if (_columns == null)
                {
                    // Positions come from Select's index, so the list order and the one-based
                    // Index follow the source collection's enumeration order.
                    var list = _sourceColumns.Select((col, index) => new ColumnPresenter<TColumn>(this, col as TColumn, index)).ToList();
                    _columns = new ReadOnlyCollection<ColumnPresenter<TColumn>>(list);
                }

                return _columns;
            }
        }

        public ReadOnlyCollection<ColumnPresenter<TColumn>> KeyColumns
        {
            get
            {
                if (_keyColumns == null)
                {
                    // Index is counted within the filtered key list, not the full column set: keys
                    // at source positions 2 and 5 report Index 1 and 2.
                    IList<ColumnPresenter<TColumn>> list = _sourceColumns.Where(col => col.Key).Select((col, index) => new ColumnPresenter<TColumn>(this, col as TColumn, index)).ToList();

                    if (list.Count > 0)
                    {
                        _keyColumns = new ReadOnlyCollection<ColumnPresenter<TColumn>>(list);
                    }
                    else
                    {
                        // With no key column, the full column list stands in, so a template keyed
                        // on KeyColumns matches on every column.
                        _keyColumns = Columns;
                    }
                }

                return _keyColumns;
            }
        }

        public ReadOnlyCollection<ColumnPresenter<TColumn>> DataColumns
        {
            get
            {
                if (_dataColumns == null)
                {
                    var list = _sourceColumns.Where(col => !col.Key).Select((col, index) => new ColumnPresenter<TColumn>(this, col as TColumn, index)).ToList();

                    if (list.Count > 0)
                    {
                        _dataColumns = new ReadOnlyCollection<ColumnPresenter<TColumn>>(list);
                    }
                    else
                    {
                        // When every column is a key, the full list is used again, so DataColumns
                        // is empty only when the source is.
                        _dataColumns = Columns;
                    }
                }

                return _dataColumns;
            }
        }

        public RowPresenter<TColumn> Rows => _rowPresenter;

        public void MoveNext(ITextRow dataRow)
        {
            // Row state lives in the shared RowPresenter, so each call replaces the row that all
            // template reads of Rows see.
            _rowPresenter._MoveNext(dataRow);
        }
    }
}
