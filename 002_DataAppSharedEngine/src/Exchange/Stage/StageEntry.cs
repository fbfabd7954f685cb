/*
 * Defines the staging storage on top of the text table library. StageRow and StageTable specialise
 * the generic text row and store for DataColumn. The nested StageFactory creates columns and rows
 * for the store, so rows it builds, copies or loads from a BinaryReader come back as StageRow.
 * StageTableHeadless reuses the same factory, and StageCellLocation pairs a row with a column.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStore.Interface;
using WelmeLio.Core.TextTable.Storage.TextStore.Storage;
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Stage
{
    /// <summary>
    /// Addresses one cell by its row and column. As a struct it is copied on assignment, but the
    /// row and column inside remain shared references.
    /// </summary>
    public struct StageCellLocation
    {
        public StageRow Row { get; set; }

        public DataColumn Column { get; set; }
    }
    
    public class StageRow : TextRow<DataColumn> 
    {
        /// <summary>
        /// A row can be built empty, as a copy of another row, or from a binary stream; each
        /// constructor passes straight through to the base row.
        /// </summary>
        public StageRow(ITextStore textStore) : base(textStore) {}

        public StageRow(ITextStore textStore, ITextRow row) : base(textStore, row, false)
        {
        }

        public StageRow(ITextStore textStore, BinaryReader binaryReader) : base(textStore, binaryReader)
        {
        }
    }
    

    public class StageTable :
        TextStore<DataColumn, StageRow>
    {
        #region Constructor

        /// <summary>
        /// Every constructor passes a new StageFactory. The other overloads start from a column
        /// count or from a copy of an existing column collection.
        /// </summary>
        public StageTable() : base(new StageFactory()) { }

        public StageTable(int intColumnCount) : base(intColumnCount, new StageFactory()) { }

        public StageTable(DataColumnCollection<DataColumn> ccCopy) : base(ccCopy, new StageFactory()) { }

        #endregion

        #region Private Classes
        /// <summary>
        /// Internal so StageTableHeadless can share it; each Create method maps onto the matching
        /// DataColumn or StageRow constructor.
        /// </summary>
        internal class StageFactory :
            ITextEntityFactory
        {
            #region IDataColumn

            public WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumn CreateColumn(WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumnCollection columnsOwner)
            {                
                return new DataColumn(columnsOwner);
            }

            public WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumn CreateColumn(WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumnCollection columnsOwner, WelmeLio.Core.TextTable.Storage.Shared.Interface.IColumnEx column)
            {
                return new DataColumn(columnsOwner, column, false);
            }

            public WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumn CreateColumn(WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumnCollection columnsOwner, BinaryReader binaryReader)
            {
                return new DataColumn(columnsOwner, binaryReader);
            }

            #endregion

            #region ITextRow

            public WelmeLio.Core.TextTable.Storage.Shared.Interface.ITextRow CreateRow(ITextStore textStore)
            {
                return new StageRow(textStore);
            }

            public WelmeLio.Core.TextTable.Storage.Shared.Interface.ITextRow CreateRow(ITextStore textStore, WelmeLio.Core.TextTable.Storage.Shared.Interface.ITextRow rowCopy)
            {
                return new StageRow(textStore, rowCopy);
            }

            public WelmeLio.Core.TextTable.Storage.Shared.Interface.ITextRow CreateRow(ITextStore textStore, BinaryReader binaryReader)
            {
                return new StageRow(textStore, binaryReader);
            }

            #endregion
        }
        #endregion
    }
    
    public class StageTableHeadless :
        TextStoreHeadless<DataColumn, StageRow>
    {
        /// <summary>
        /// Starts from a copy of an existing column collection; the second overload also hands a
        /// BinaryReader to the base store.
        /// </summary>
        public StageTableHeadless(DataColumnCollection<DataColumn> ccCopy) : base(ccCopy, new StageTable.StageFactory())
        {
        }

        public StageTableHeadless(BinaryReader binaryReader, DataColumnCollection<DataColumn> ccCopy) : base(binaryReader, ccCopy, new StageTable.StageFactory())
        {
        }
    }
}
