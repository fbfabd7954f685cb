/*
 * Splits rows into two groups: rows the resolved row selector accepts get MatchName, and all
 * others get RejectName. If the selector cannot be resolved, the name is empty.
 */
using System;

using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;

using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Exchange.Shaper.Instance
{
    public class TargetNamer_RowFilter : ITargetNamer
    {
        private Guid _rowSelectorID;
        private string _matchName;
        private string _rejectName;
        private IRowSelector _rowSelector;

        public TargetNamer_RowFilter()
        {
        }

        public Guid RowSelectorID {  get { return _rowSelectorID; } set { _rowSelectorID = value; } }
        public string MatchName { get { return _matchName; } set { _matchName = value; } }
        public string RejectName { get { return _rejectName; } set { _rejectName = value; } }

        public string MakeGroupName(IProcessorContext processorContext, ITextRow row)
        {
            if (_rowSelector == null)
            {
                // Resolution is retried on each row while it returns null. Once found, the
                // selector is cached, so a later change to RowSelectorID has no effect.
                _rowSelector = processorContext.ResolveRowSelector(_rowSelectorID);
            }
            if (_rowSelector != null)
            {
                if (_rowSelector.IsRowMatch(processorContext, row))
                    return _matchName;
                else
                    return _rejectName;
            }
            return string.Empty;
        }
    }
}
