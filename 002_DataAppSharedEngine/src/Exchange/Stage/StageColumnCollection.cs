/*
 * A data column collection whose base is built with a new StageTable.StageFactory, so each stage
 * collection gets its own factory instance.
 */
using DataApp.Shared.Engine.FormatList;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Exchange.Stage
{
    // the ColumnnCollection 
    public class StageColumnCollection : WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumnCollection<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn>
    {
        public StageColumnCollection() : base(new StageTable.StageFactory())
        { }
    }
}
