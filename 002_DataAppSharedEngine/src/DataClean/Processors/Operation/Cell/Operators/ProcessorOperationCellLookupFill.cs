/*
 * Replaces a cell's value with a value looked up by the text of another column in the same row.
 * The constructor copies the rule's settings. It then fills a dictionary whose comparer and key
 * normalisation follow the case and accent options. On its first call, ProcessValue resolves the
 * key column through the processor context and caches it; every call then looks up the row's key
 * text in the dictionary. When the key has no entry, or the row, the cell or the key is null or
 * empty, the cell text is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataCleanContext.Helper;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCellLookupFill : ProcessorOperationCell_Base
    {
        /// <summary>
        /// Identifier of the key column; it is resolved to a destination column lazily in
        /// ProcessValue, not in the constructor.
        /// </summary>
        private readonly Guid _columnKeyID;
        private readonly bool _bMatchCase;
        private readonly bool _bIgnoreAccents;

        private IDataColumn _dataColumnKey;
        /// <summary>
        /// Maps key text to replacement text. It is set to null once the key column cannot be
        /// resolved, which turns every later ProcessValue call into a pass-through.
        /// </summary>
        private Dictionary<string, string> _dictLookup;

        public ProcessorOperationCellLookupFill(RuleOperationCell_LookupFill ruleCopy) : base(ruleCopy)
        {
            this._columnKeyID = ruleCopy.ColumnKeyID;
            this._bMatchCase = ruleCopy.MatchCase;
            this._bIgnoreAccents = ruleCopy.IgnoreAccents;
            // With MatchCase off, OrdinalIgnoreCase makes "abc" and "ABC" the same key; with it
            // on, they are different keys.
            if(this._bMatchCase)
            {
                this._dictLookup = new Dictionary<string, string>(StringComparer.Ordinal);
            }
            else
            {
                this._dictLookup = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            // Items are written through the indexer, so a duplicate key keeps the value of its
            // last item instead of throwing.
            foreach(LookupItem currItem in ruleCopy.LookupItems)
            {
                if(this._bIgnoreAccents)
                {
                    // The stored keys have their accents removed; the row key is stripped the same
                    // way before it is looked up.
                    this._dictLookup[DiacriticsHelper.RemoveDiacritics(currItem.Key)] = currItem.Value;
                }
                else
                {
                    this._dictLookup[currItem.Key] = currItem.Value;
                }
            }
        }
        public override void Initialise(IProcessorContext processorContext)
        {
            base.Initialise(processorContext);
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            if(rowSource == null) return strSource;
            if(this._dictLookup == null) return strSource;
            if(string.IsNullOrEmpty(strSource)) return strSource;

            // The first call that reaches this point resolves the key column and caches the first
            // matching destination column for all later rows.
            if(this._dataColumnKey == null)
            {
                this._dataColumnKey = processorContext.MatchingDestColumns(this._columnKeyID).FirstOrDefault();
                if(this._dataColumnKey == null)
                {
                    this._dictLookup = null;
                    return strSource;
                }
            }
            if(this._dictLookup != null)
            {
                string strKey = rowSource[(IColumnEx)this._dataColumnKey];
                // An empty key leaves the cell untouched, even if the dictionary holds an
                // empty-string key.
                if(!string.IsNullOrEmpty(strKey))
                {
                    if(this._bIgnoreAccents)
                    {
                        strKey = DiacriticsHelper.RemoveDiacritics(strKey);
                    }
                    string strValue;
                    if(this._dictLookup.TryGetValue(strKey, out strValue))
                    {
                        strSource = strValue;
                    }
                }
            }
            return strSource;
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
        }
    }
}
