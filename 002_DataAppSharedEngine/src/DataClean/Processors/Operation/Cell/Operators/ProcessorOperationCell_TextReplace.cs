/*
 * Finds and replaces text in cells through one regular expression built at Initialise from the
 * rule's search text, search type (plain, wildcard or regular expression), case, whole-word,
 * whole-cell and accent settings. Initialise must run before IsMatch or ProcessValue: until then
 * the local search text is empty and no expression exists, so both methods act as for an empty
 * search. IsMatch reports whether the expression finds the text, and ProcessValue rewrites every
 * match with the replacement prepared by InitializeReplace. An empty search matches only empty
 * cells, except in regular-expression mode, where it matches nothing.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Text;
using System.Text.RegularExpressions;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCell_TextReplace : ProcessorOperationCell_Base
    {
        #region Fields
        private readonly string _strSearchFor;
        private readonly string _strReplaceWith;
        private readonly bool _bMatchCase;
        private readonly bool _bWholeWord;
        private readonly bool _bWholeCell;
        private readonly bool _bIgnoreAccents;
        private readonly RuleOperationCell_TextReplace.SearchOptions _soOptions;

        private string _strSearchForLocal = string.Empty;
        private string _strReplaceWithLocal = string.Empty;

        /// <summary>
        /// Set by Initialise. It is also null when the pattern fails to compile, and then IsMatch
        /// reports no match and ProcessString returns the text without replacing anything.
        /// </summary>
        private Regex? _reMatch = null;
        #endregion
        #region Properties
        #endregion

        public ProcessorOperationCell_TextReplace(RuleOperationCell_TextReplace rbBuild) : base(rbBuild)
        {
            _strSearchFor = rbBuild.SearchFor;
            _strReplaceWith = rbBuild.ReplaceWith;
            _bMatchCase = rbBuild.MatchCase;
            _bWholeWord = rbBuild.WholeWord;
            _bWholeCell = rbBuild.WholeCell;
            _bIgnoreAccents = rbBuild.IgnoreAccents;
            _soOptions = rbBuild.SearchType;
        }
        public override void Initialise(IProcessorContext processorContext)
        {
            _strSearchForLocal = _bIgnoreAccents ? DiacriticsHelper.RemoveDiacritics(_strSearchFor) : _strSearchFor;

            _reMatch = InitializeSearch(_strSearchForLocal);
            _strReplaceWithLocal = InitializeReplace(_strReplaceWith);

            base.Initialise(processorContext);
        }

        public override bool SupportsMatch()
        {
            return true;
        }
        public override bool IsMatch(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string? strSource)
        {
            if (string.IsNullOrEmpty(_strSearchForLocal))
            {
                return _soOptions switch
                {
                    RuleOperationCell_TextReplace.SearchOptions.Normal => string.IsNullOrEmpty(strSource),
                    RuleOperationCell_TextReplace.SearchOptions.Wildcard => string.IsNullOrEmpty(strSource),
                    RuleOperationCell_TextReplace.SearchOptions.Regular_Expression => false,
                    _ => string.IsNullOrEmpty(strSource),
                };
            }

            if (string.IsNullOrEmpty(strSource))
            {
                return false;
            }

            if (_reMatch != null)
            {
                if (_bIgnoreAccents)
                {
                    strSource = DiacriticsHelper.RemoveDiacritics(strSource);
                }

                return _reMatch.IsMatch(strSource);
            }
            return false;
        }
        public override Regex? GetMatchExpression()
        {
            return _reMatch;
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string? strSource)
        {
            return ProcessString(strSource);
        }
        private string? ProcessString(string? strSource)
        {
            // Mirrors IsMatch: an empty search writes the replacement into empty or null cells and
            // leaves other cells alone; in regular-expression mode every cell is returned as it
            // is.
            if (string.IsNullOrEmpty(_strSearchForLocal))
            {
                return _soOptions switch
                {
                    RuleOperationCell_TextReplace.SearchOptions.Normal => string.IsNullOrEmpty(strSource) ? _strReplaceWithLocal : strSource,
                    RuleOperationCell_TextReplace.SearchOptions.Wildcard => string.IsNullOrEmpty(strSource) ? _strReplaceWithLocal: strSource,
                    RuleOperationCell_TextReplace.SearchOptions.Regular_Expression => strSource,
                    _ => string.IsNullOrEmpty(strSource) ? _strReplaceWithLocal : strSource,
                };
            }

            // With a real search a null cell is treated as empty, so the result is never null from
            // here on, and a pattern that can match empty text may still insert the replacement.
            if (string.IsNullOrEmpty(strSource))
            {
                strSource = string.Empty;
            }

            if (_reMatch != null)
            {
                // With accents ignored the cell loses its accents here too, as in IsMatch, so the
                // pattern replaces what it matched there.
                if (_bIgnoreAccents)
                {
                    strSource = DiacriticsHelper.RemoveDiacritics(strSource);
                }

                // These two locals carry state between evaluator calls: whether the previous match
                // was replaced and where the last non-empty match ended.
                bool lastReplace = false;
                int lastEnd = -1;
                return _reMatch.Replace(strSource, match =>
                {
                    // An empty match right after a non-empty one is dropped. E.g. pattern a* with
                    // replacement X on "baac" matches empty at 0, "aa" at 1, empty at 3 and empty
                    // at 4, giving "XbXcX" where a plain Replace would give "XbXXcX".
                    if (match.Length > 0)
                    {
                        lastReplace = true;
                        lastEnd = match.Index + match.Length;
                        // Result expands substitutions in the prepared replacement, so in
                        // regular-expression mode references such as $1 take the matched groups.
                        return match.Result(_strReplaceWithLocal);
                    }
                    else if (!lastReplace || match.Index != lastEnd)
                    {
                        lastReplace = true;
                        return match.Result(_strReplaceWithLocal);
                    }
                    
                    lastReplace = false;
                    return string.Empty;
                });
            }
            return strSource;
        }
        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
        }

        internal Regex? InitializeSearch(string strSearchFor)
        {
            StringBuilder sbExpression = new StringBuilder();
            // Multiline makes ^ and $ also match at line breaks inside a cell; IgnoreCase is added
            // unless the rule asks to match case.
            RegexOptions regexOptions = RegexOptions.Multiline | RegexOptions.Compiled;
            if (!_bMatchCase)
            {
                regexOptions |= RegexOptions.IgnoreCase;
            }

            #region WholeCell or WholeWord
            if (_bWholeCell)
            {
                sbExpression.Append("^");
            }
            else if (_bWholeWord)
            {
                // These anchors are capturing groups, so with WholeWord the leading one is group 1
                // and groups in a user's regular expression are numbered after it.
                sbExpression.Append("(^|\\b)");
            }
            #endregion
            #region SearchOption
            switch (_soOptions)
            {
                case RuleOperationCell_TextReplace.SearchOptions.Normal:
                    sbExpression.Append(Search.EscapeRegex(strSearchFor));
                    break;
                case RuleOperationCell_TextReplace.SearchOptions.Regular_Expression:
                    // The non-capturing wrapper keeps an alternation inside the anchors: a|b with
                    // WholeCell becomes ^(?:a|b)$, not ^a|b$.
                    sbExpression.Append("(?:").Append(strSearchFor).Append(")");
                    break;
                case RuleOperationCell_TextReplace.SearchOptions.Wildcard:
                    sbExpression.Append(Search.WildCardToRegexString(strSearchFor));
                    break;
            }
            #endregion
            #region WholeCell or WholeWord
            if (_bWholeCell)
            {
                sbExpression.Append("$");
            }
            else if (_bWholeWord)
            {
                sbExpression.Append("(\\b|$)");
            }
            #endregion
            try
            {
                // An invalid pattern throws here, lands in the empty catch and yields null.
                return new Regex(sbExpression.ToString(), regexOptions);
            }
            catch
            {

            }
            return null;
        }
        internal string InitializeReplace(string strReplaceWith)
        {
            // Plain and wildcard searches share one preparation of the replacement text;
            // regular-expression mode uses a different one, and any other search type falls back
            // to the plain form.
            switch (_soOptions)
            {
                case RuleOperationCell_TextReplace.SearchOptions.Normal:
                    return Search.EscapeRegexReplace(strReplaceWith);
                case RuleOperationCell_TextReplace.SearchOptions.Regular_Expression:
                    return Search.UnescapeRegexTypeable(strReplaceWith);
                case RuleOperationCell_TextReplace.SearchOptions.Wildcard:
                    return Search.EscapeRegexReplace(strReplaceWith);
            }
            return Search.EscapeRegexReplace(strReplaceWith);

        }
    }
}
