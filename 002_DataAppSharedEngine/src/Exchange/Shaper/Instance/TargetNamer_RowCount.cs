/*
 * Names rows by fixed-size block: the context's row index divided by RowsPerBlock, plus one,
 * zero-padded to four digits. For example, RowsPerBlock 100 and index 250 give "0003". A
 * RowsPerBlock of 0 gives an empty name.
 */
using System;

using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;

using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Exchange.Shaper.Instance
{
    public class TargetNamer_RowCount : ITargetNamer
    {
        private int _rowsPerBlock;

        public TargetNamer_RowCount()
        {
        }

        public int RowsPerBlock { get { return _rowsPerBlock; } set { _rowsPerBlock = value; } }

        public string MakeGroupName(IProcessorContext processorContext, ITextRow row)
        {
            if (_rowsPerBlock == 0)
                return string.Empty;
            return string.Format("{0:0000}", (processorContext.Index / _rowsPerBlock + 1));
        }
    }
}
