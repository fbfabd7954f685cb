/*
 * Holds one search-and-replace pair of a lookup table and applies it to cell text for the
 * lookup-replace processor. Initialise must run first. It strips accents from the search text when
 * the processor ignores them, asks the processor to prepare the replacement and compile the search
 * into a Regex, and caches all three. IsMatch then tests a cell against that Regex and
 * ProcessString rewrites it, and both strip the cell's accents under the same setting. An empty
 * search string is a special case: it matches only empty cells, and not in regular-expression
 * mode.
 */
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;
using System.Text.RegularExpressions;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared
{
    public class LookupItemProc
    {
        #region Member Variables

        private string _strSearchFor = string.Empty;

        private string _strReplaceWith = string.Empty;


        /// <summary>
        /// Prepared forms computed in Initialise; the public properties keep the raw values.
        /// </summary>
        private string _strSearchForLocal = string.Empty;

        private string _strReplaceWithLocal = string.Empty;

        /// <summary>
        /// Set by the processor's InitializeSearch. While it is null, a non-empty search never
        /// matches and ProcessString returns the cell unchanged.
        /// </summary>
        private Regex _reMatch = null;

        #endregion Member Variables

        #region Public Properties
        public string SearchFor
        {
            set
            {
                _strSearchFor = value;
            }
            get
            {
                return _strSearchFor;
            }
        }//END METHOD

        public string ReplaceWith
        {
            set
            {
                _strReplaceWith = value;
            }
            get
            {
                return _strReplaceWith;
            }
        }//END METHOD

        #endregion public Properties

        #region Helpers
        internal void Initialise(ProcessorOperationCell_LookupReplace operationTextReplace)
        {
            // Removing accents here and from each cell later means both sides are compared in the
            // same stripped form.
            _strSearchForLocal = operationTextReplace.IgnoreAccents ? DiacriticsHelper.RemoveDiacritics(_strSearchFor) : _strSearchFor;
            _strReplaceWithLocal = operationTextReplace.InitializeReplace(_strReplaceWith);
            _reMatch = operationTextReplace.InitializeSearch(_strSearchForLocal);
        }

        internal bool IsMatch(ProcessorOperationCell_LookupReplace processorContext, string strSource)
        {
            RuleOperationCell_LookupReplace.SearchOptions theOptions;

            // With no search text, only an empty cell counts as a match, and never in
            // regular-expression mode.
            if (string.IsNullOrEmpty(_strSearchFor))
            {
                theOptions = processorContext.Options;
                return (theOptions != RuleOperationCell_LookupReplace.SearchOptions.Regular_Expression && string.IsNullOrEmpty(strSource));
            }
            else
            {
                if (!string.IsNullOrEmpty(strSource) && _reMatch != null)
                {
                    if (processorContext.IgnoreAccents)
                    {
                        strSource = DiacriticsHelper.RemoveDiacritics(strSource);
                    }
                    return _reMatch.IsMatch(strSource);
                }
                else
                {
                    return false;
                }
            }
        }

        internal string ProcessString(ProcessorOperationCell_LookupReplace processorContext, string strSource)
        {
            RuleOperationCell_LookupReplace.SearchOptions theOptions;
            bool lastReplace;

            if (string.IsNullOrEmpty(_strSearchForLocal))
            {
                theOptions = processorContext.Options;
                if (theOptions != RuleOperationCell_LookupReplace.SearchOptions.Regular_Expression)
                {
                    // Outside regex mode an empty search fills empty cells with the replacement
                    // and leaves other cells as they are, in line with IsMatch.
                    return string.IsNullOrEmpty(strSource) ? _strReplaceWithLocal : strSource;
                }
                else
                {
                    return strSource;
                }
            }
            else
            {
                // A non-empty search leaves null and empty cells untouched.
                if (string.IsNullOrEmpty(strSource))
                {
                    return strSource;
                }
                if (_reMatch != null)
                {
                    // As in IsMatch, the cell loses its accents when they are ignored, so the
                    // pattern replaces what it matched there.
                    if (processorContext.IgnoreAccents)
                    {
                        strSource = DiacriticsHelper.RemoveDiacritics(strSource);
                    }
                    lastReplace = false;
                    // A non-empty match is always replaced, but an empty match is replaced only
                    // when the previous match was not. With pattern x*, replacement R and cell
                    // "axb", the matches fall at 0 (empty), 1 ("x"), 2 (empty) and 3 (empty), and
                    // the result is "RaRbR".
                    return _reMatch.Replace(strSource, (Match match) =>
                   {
                       if (match.Length > 0)
                       {
                           lastReplace = true;
                           // Result expands group references such as $1 in the prepared
                           // replacement text.
                           return match.Result(_strReplaceWithLocal);
                       }
                       if (!lastReplace)
                       {
                           lastReplace = true;
                           return match.Result(_strReplaceWithLocal);
                       }
                       else
                       {
                           lastReplace = false;
                           return string.Empty;
                       }
                   });
                }
                else
                {
                    return strSource;
                }
            }
        }//END METHOD

        #endregion helpers
    }//END CLASS
}
