/*
 * Finds date or date-time substrings in a cell and rewrites the selected ones: each match is
 * parsed, then replaced, shifted by a time span or kept, and re-rendered in an output format and
 * culture. Initialise must run before any matching. It builds the search regex, either from a
 * manual format string translated by MakeFormatRegex or from a default numeric pattern, and the
 * composite format string used for output. ProcessValue walks the regex matches in order, copies
 * the text between them, and decides per match whether to rewrite it by absolute date, by position
 * counted from the front or end, or for all matches. One StringBuilder is shared by Initialise and
 * ProcessValue, so calls on one instance must not overlap.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCell_DateTimeReplace : ProcessorOperationCell_Base
    {
        /// <summary>
        /// Chooses which matches are rewritten: one equal to _dtMatchDateTime, the one at a given
        /// position, or all of them.
        /// </summary>
        private readonly RuleOperationCell_DateTimeReplace.ReplaceMatch _rmMatch;
        /// <summary>
        /// Target compared against parsed matches; DateTime.MinValue means no target, and
        /// ProcessValue then returns every cell unchanged in DateTime mode.
        /// </summary>
        private DateTime _dtMatchDateTime;
        private readonly RuleOperationCell_DateTimeReplace.MatchMethod _matchFormat;
        private readonly string _strMatchExpression;
        private readonly bool _bMatchIncludeTime;
        private readonly bool _bMatchWholeDateTime;
        private readonly CultureInfo _ciMatchRegion;
        /// <summary>
        /// Zero-based position of the match to rewrite in Offset mode, counted from the anchor in
        /// _opMatchOffsetAnchor.
        /// </summary>
        private readonly int _intMatchOffset;
        private readonly RuleOperationCell_DateTimeReplace.OffsetPosition _opMatchOffsetAnchor;

        private readonly RuleOperationCell_DateTimeReplace.ReplaceOperation _roAction;
        private DateTime _dtActionDateTime;
        private readonly bool _bActionIncludeTime;
        /// <summary>
        /// Added to or subtracted from a matched date by the Add and Subtract actions.
        /// </summary>
        private readonly TimeSpan _tsActionTimeSpan;
        private readonly RuleOperationCell_DateTimeReplace.Format _fmtOutput;
        private readonly string _strFormatCustom;
        private readonly CultureInfo _ciFormatRegion;

        /// <summary>
        /// Scratch buffer reused for the regex, the format string and each output value; it is
        /// cleared before each use.
        /// </summary>
        private readonly StringBuilder _sbBuffer = new StringBuilder();
        /// <summary>
        /// Composite format such as "{0:d}", built once in Initialise and applied with
        /// _ciFormatRegion.
        /// </summary>
        private string _strFormat;
        private Regex _reDateTime;
        /// <summary>
        /// Collapses each run of non-digits into one separator when default-pattern matches are
        /// normalised for parsing.
        /// </summary>
        private readonly Regex _reNotNumbers = new Regex("[^0-9]+", RegexOptions.Compiled);
        public ProcessorOperationCell_DateTimeReplace(RuleOperationCell_DateTimeReplace rbBuild) : base(rbBuild)
        {
            this._rmMatch = rbBuild.Match;
            this._dtMatchDateTime = rbBuild.MatchDateTime;
            this._matchFormat = rbBuild.MatchFormat;
            this._strMatchExpression = rbBuild.MatchExpression;
            this._bMatchIncludeTime = rbBuild.MatchIncludeTime;
            this._bMatchWholeDateTime = rbBuild.MatchWholeDateTime;
            this._ciMatchRegion = rbBuild.MatchRegion;
            this._intMatchOffset = rbBuild.MatchOffset;
            this._opMatchOffsetAnchor = rbBuild.MatchOffsetAnchor;

            this._roAction = rbBuild.Action;
            this._dtActionDateTime = rbBuild.ActionDateTime;
            this._bActionIncludeTime = rbBuild.ActionIncludeTime;
            this._tsActionTimeSpan = rbBuild.ActionTimeSpan;
            this._fmtOutput = rbBuild.OutputFormat;
            this._strFormatCustom = rbBuild.FormatCustom;
            this._ciFormatRegion = rbBuild.FormatRegion;
        }

        public override void Initialise(IProcessorContext processorContext)
        {
            // The regex and the format are built only while still null, so repeated Initialise
            // calls keep the first result.
            if(this._reDateTime == null)
            {
                this._sbBuffer.Length = 0;
                // The \b on both sides stops a date being picked out of a longer digit run, such
                // as "112/05/20234".
                if(this._bMatchWholeDateTime)
                {
                    this._sbBuffer.Append("\\b");
                }
                // A manual expression is used only when the method is Manual and the expression is
                // non-empty; otherwise the default pattern applies, even in Manual mode.
                if(_matchFormat == RuleOperationCell_DateTimeReplace.MatchMethod.Manual && !string.IsNullOrEmpty(this._strMatchExpression))
                {
                    this._sbBuffer.Append("(");
                    this.MakeFormatRegex(this._strMatchExpression, this._sbBuffer);
                    this._sbBuffer.Append(")");
                }
                else
                {
                    this._sbBuffer.Append("(");
                    // Default date: digit groups of 1-4, 1-2 and 1-4 digits, each pair separated
                    // by one non-word, non-space character. So "2023-05-12", "12/05/2023" and
                    // "5.6.23" all match, without fixing the field order.
                    this._sbBuffer.Append(@"(?<date>[0-9]{1,4}[^\w\s]{1}[0-9]{1,2}[^\w\s]{1}[0-9]{1,4})");
                    if(this._bMatchIncludeTime)
                    {
                        // Optional time after whitespace: hours and minutes, optional seconds,
                        // then an optional fraction captured as "ms", which the parse in
                        // ProcessValue does not use.
                        this._sbBuffer.Append(@"\s+(?<time>[0-9]{1,2}[^\w\s]{1}[0-9]{1,2}([^\w\s]{1}[0-9]{1,2})?)(?<ms>[^\w\s]{1}[0-9]+)?");
                    }
                    this._sbBuffer.Append(")");
                }
                if(this._bMatchWholeDateTime)
                {
                    this._sbBuffer.Append("\\b");
                }
                // IgnoreCase lets the [a-z] letter groups from MakeFormatRegex also match
                // capitals, such as "MAY".
                this._reDateTime = new Regex(this._sbBuffer.ToString(), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
            }
            if(this._strFormat == null)
            {
                this._sbBuffer.Length = 0;
                // Each case adds a standard .NET date format specifier; Sortable adds a custom
                // pattern with dots between the time parts, giving "{0:yyyy-MM-dd HH.mm.ss}".
                this._sbBuffer.Append("{0:");
                switch(this._fmtOutput)
                {
                    case RuleOperationCell_DateTimeReplace.Format.Short_date:
                        this._sbBuffer.Append("d");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Long_date:
                        this._sbBuffer.Append("D");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Full_short_time:
                        this._sbBuffer.Append("f");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Full_long_time:
                        this._sbBuffer.Append("F");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.General_short_time:
                        this._sbBuffer.Append("g");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.General_long_time:
                        this._sbBuffer.Append("G");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Month_day:
                        this._sbBuffer.Append("M");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Internet:
                        this._sbBuffer.Append("R");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Sortable:
                        this._sbBuffer.Append("yyyy-MM-dd HH.mm.ss");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Short_time:
                        this._sbBuffer.Append("t");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Long_time:
                        this._sbBuffer.Append("T");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Year_month:
                        this._sbBuffer.Append("Y");
                        break;
                    case RuleOperationCell_DateTimeReplace.Format.Custom:
                        // The custom text goes raw between "{0:" and "}", so it must be a valid
                        // .NET date format string; an enum value with no case yields "{0:}", the
                        // default formatting.
                        this._sbBuffer.Append(this._strFormatCustom);
                        break;
                }
                this._sbBuffer.Append("}");
                this._strFormat = this._sbBuffer.ToString();
            }
            base.Initialise(processorContext);
        }

        public override bool SupportsMatch()
        {
            return true;
        }

        public override bool IsMatch(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            // Returns false before Initialise has built the regex.
            if(_reDateTime == null) return false;
            if(string.IsNullOrEmpty(strSource)) return false;
            return this._reDateTime.IsMatch(strSource); 
        }

        public override Regex GetMatchExpression()
        {
            // Null until Initialise has run.
            return this._reDateTime;
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            // DateTime mode with no target date cannot select anything, so the cell is returned as
            // is.
            if(this._rmMatch == RuleOperationCell_DateTimeReplace.ReplaceMatch.DateTime && this._dtMatchDateTime == DateTime.MinValue) return strSource;
            if(string.IsNullOrEmpty(strSource)) return strSource;
            MatchCollection mcMatches;
            Match mMatch;
            Group gMatch;
            // -1 selects no index; it stays -1 outside Offset mode and for an anchor with no case.
            int intOffsetAdjust = -1;
            int intIndex = 0;
            int intMatch = 0;
            string strDateTime;
            DateTime dtMatch;
            bool bMatch;

            _sbBuffer.Length = 0;
            mcMatches = _reDateTime.Matches(strSource);
            if(this._rmMatch == RuleOperationCell_DateTimeReplace.ReplaceMatch.Offset)
            {
                switch(this._opMatchOffsetAnchor)
                {
                    case RuleOperationCell_DateTimeReplace.OffsetPosition.Front:
                        intOffsetAdjust = this._intMatchOffset;
                        break;
                    case RuleOperationCell_DateTimeReplace.OffsetPosition.End:
                        // Counting from the end: with 5 matches and offset 1, 5 - 1 - 1 = 3
                        // selects the second-to-last match. An offset at or beyond the match count
                        // selects nothing, because the index falls outside 0..Count-1.
                        intOffsetAdjust = (mcMatches.Count - this._intMatchOffset - 1);
                        break;
                }
            }
            // Each pass copies the text between the previous match and this one, then appends
            // either the rewritten date or the original match text.
            while(intMatch < mcMatches.Count)
            {
                mMatch = mcMatches[intMatch];
                gMatch = mMatch.Groups[0];

                this._sbBuffer.Append(strSource.Substring(intIndex, gMatch.Index - intIndex));
                bMatch = false;
                bool bMatched = false;
                dtMatch = DateTime.MinValue;
                if(this._matchFormat == RuleOperationCell_DateTimeReplace.MatchMethod.Manual && !string.IsNullOrEmpty(this._strMatchExpression))
                {
                    strDateTime = mMatch.Value;
                    // The whole match is parsed exactly against the same expression that built the
                    // regex, in _ciMatchRegion; a failed parse leaves the match unchanged.
                    try { bMatch = DateTime.TryParseExact(strDateTime, this._strMatchExpression, this._ciMatchRegion, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dtMatch); }
                    catch(Exception) { bMatch = false; }
                }
                else
                {
                    // Separators are normalised to the culture's own before parsing: under en-US,
                    // "12.05.2023" becomes "12/05/2023", and the culture's field order then reads
                    // it as December 5.
                    strDateTime = this._reNotNumbers.Replace(mMatch.Groups["date"].Value, this._ciMatchRegion.DateTimeFormat.DateSeparator) ;
                    if(this._bMatchIncludeTime)
                    {
                        strDateTime += " ";
                        // Only hours, minutes and seconds are rebuilt here; digits in the "ms"
                        // group are dropped.
                        strDateTime += this._reNotNumbers.Replace(mMatch.Groups["time"].Value, this._ciMatchRegion.DateTimeFormat.TimeSeparator);
                    }
                    bMatch = DateTime.TryParse(strDateTime, this._ciMatchRegion, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dtMatch);
                }

                if(bMatch)
                {
                    switch(this._rmMatch)
                    {
                        case RuleOperationCell_DateTimeReplace.ReplaceMatch.DateTime:
                            // The exact compare is used when the Match includes the time;
                            // otherwise only the calendar dates are compared.
                            if(this._bMatchIncludeTime)
                            {
                                bMatched = dtMatch == this._dtMatchDateTime;
                            }
                            else
                            {
                                bMatched = dtMatch.Date == this._dtMatchDateTime.Date;
                            }
                            break;
                        case RuleOperationCell_DateTimeReplace.ReplaceMatch.Offset:
                            // Offset mode counts every regex match, parsed or not, so an
                            // unparseable match still uses up its position.
                            bMatched = intMatch == intOffsetAdjust;
                            break;
                        case RuleOperationCell_DateTimeReplace.ReplaceMatch.All:
                            bMatched = true;
                            break;
                    }
                }
                if(bMatched)
                {
                    switch(this._roAction)
                    {
                        case RuleOperationCell_DateTimeReplace.ReplaceOperation.Replace:
                            if(this._bActionIncludeTime)
                            {
                                dtMatch = this._dtActionDateTime;
                            }
                            else
                            {
                                // Only the date part is replaced: a match of 12 May 2023 14:30
                                // with an action date of 1 Jan 2024 gives 1 Jan 2024 14:30.
                                dtMatch = this._dtActionDateTime.Date + dtMatch.TimeOfDay;
                            }
                            break;
                        case RuleOperationCell_DateTimeReplace.ReplaceOperation.Add:
                            dtMatch = dtMatch + this._tsActionTimeSpan;
                            break;
                        case RuleOperationCell_DateTimeReplace.ReplaceOperation.Subtract:
                            dtMatch = dtMatch - this._tsActionTimeSpan;
                            break;
                        // Keep_Match only re-renders the parsed value in the output format.
                        case RuleOperationCell_DateTimeReplace.ReplaceOperation.Keep_Match:
                            break;
                    }
                    // Output uses _ciFormatRegion, which can differ from the parsing culture, so a
                    // rule can convert dates between regional layouts.
                    this._sbBuffer.AppendFormat(this._ciFormatRegion, this._strFormat, dtMatch);
                }
                else
                {
                    // Unselected or unparseable matches are copied back verbatim.
                    this._sbBuffer.Append(gMatch.Value);
                }
                intIndex = gMatch.Index + gMatch.Length;
                intMatch++;
            }
            // Text after the last match, or the whole cell when nothing matched, is appended
            // before returning.
            this._sbBuffer.Append(strSource.Substring(intIndex, strSource.Length - intIndex));
            return this._sbBuffer.ToString();
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
        }

        /// <summary>
        /// Translates a .NET date format string into a regex. Each run of one format letter becomes
        /// a named capture group and each whitespace run becomes (?&lt;spc&gt;\s+); text between
        /// tokens is copied verbatim and so is read as regex syntax.
        /// </summary>
        private void MakeFormatRegex(string strSource, StringBuilder sbTarget)
        {
            // The token pattern is case-sensitive, so 'M' (month) and 'm' (minute) map to
            // different groups; letters outside the list stay literal.
            Regex re = new Regex(@"(\s+)|([y]+)|([M]+)|([d]+)|([h]+)|([H]+)|([m]+)|([s]+)|([f]+)|([t]+)|([z]+)");
            MatchCollection mcMatches;
            Match mMatch;
            string strMatch, strPart;
            int intMinLength, intMaxLength;
            int intIndex = 0;
            int intMatch = 0;
            bool bIsString;

            mcMatches = re.Matches(strSource);
            while(intMatch < mcMatches.Count)
            {
                bIsString = false;
                mMatch = mcMatches[intMatch];
                strMatch = mMatch.Value;
                sbTarget.Append(strSource.Substring(intIndex, mMatch.Index - intIndex));
                if(strMatch.Length > 0)
                {
                    if(char.IsWhiteSpace(strMatch[0]))
                    {
                        sbTarget.Append(@"(?<spc>\s+)");
                    }
                    else
                    {
                        strPart = string.Empty;
                        intMinLength = 0;
                        intMaxLength = 0;
                        switch(strMatch[0])
                        {
                            case 'y':
                                strPart = "yr";
                                // The minimum stays 0, so "yy" gives [0-9]{2}, "yyyy" gives
                                // [0-9]{4}, and a lone "y" also gives {2}.
                                intMaxLength = Math.Max(strMatch.Length, 2);
                                break;
                            case 'M':
                                strPart = "mth";
                                // "M" gives [0-9]{1,2} and "MM" gives [0-9]{2}; "MMM" switches to
                                // letters as [a-z]{3}, and "MMMM" or longer sets the maximum to 0,
                                // which falls through to [a-z]+.
                                intMinLength = (strMatch.Length < 2)?(1):(0);
                                intMaxLength = Math.Max(strMatch.Length, 2);
                                bIsString = (strMatch.Length >= 3);
                                if(strMatch.Length > 3) intMaxLength = 0;
                                break;
                            case 'd':
                                // Day follows the month rules, so "ddd" and "dddd" match day names
                                // as letters.
                                strPart = "day";
                                intMinLength = (strMatch.Length < 2)?(1):(0);
                                intMaxLength = Math.Max(strMatch.Length, 2);
                                bIsString = (strMatch.Length >= 3);
                                if(strMatch.Length > 3) intMaxLength = 0;
                                break;
                            case 'h':
                            case 'H':
                                // 'h' and 'H' both produce a group named "hr".
                                strPart = "hr";
                                intMinLength = (strMatch.Length < 2)?(1):(0);
                                intMaxLength = Math.Max(strMatch.Length, 2);
                                break;
                            case 'm':
                                strPart = "min";
                                intMinLength = (strMatch.Length < 2)?(1):(0);
                                intMaxLength = Math.Max(strMatch.Length, 2);
                                break;
                            case 's':
                                strPart = "sec";
                                intMinLength = (strMatch.Length < 2)?(1):(0);
                                intMaxLength = Math.Max(strMatch.Length, 2);
                                break;
                            case 'f':
                                // "f" gives [0-9]{1,2} and "fff" gives [0-9]{3}.
                                strPart = "mil";
                                intMinLength = (strMatch.Length < 2)?(1):(0);
                                intMaxLength = Math.Max(strMatch.Length, 2);
                                break;
                            case 't':
                                strPart = "ap";
                                intMinLength = (strMatch.Length < 2)?(1):(0);
                                intMaxLength = Math.Max(strMatch.Length, 2);
                                // The designator is always letters: "t" gives [a-z]{1,2} and "tt"
                                // gives [a-z]{2}.
                                bIsString = true;
                                break;
                            case 'z':
                                strPart = "zon";
                                intMinLength = (strMatch.Length < 2)?(1):(0);
                                intMaxLength = Math.Max(strMatch.Length, 2);
                                break;
                        }

                        sbTarget.Append(@"(?<");
                        sbTarget.Append(strPart);
                        sbTarget.Append(@">");
                        sbTarget.Append(bIsString?(@"[a-z]"):(@"[0-9]"));
                        // When the maximum exceeds the minimum, a quantifier is written: {max} for
                        // an exact count or {min,max} for a range; otherwise + allows any length.
                        if(intMaxLength > intMinLength)
                        {
                            sbTarget.Append(@"{");
                            if(intMinLength > 0)
                            {
                                sbTarget.Append(intMinLength);
                                sbTarget.Append(",");
                                sbTarget.Append(intMaxLength);
                            }
                            else
                            {
                                sbTarget.Append(intMaxLength);
                            }
                            sbTarget.Append(@"}");
                        }
                        else
                        {
                            sbTarget.Append(@"+");
                        }
                        sbTarget.Append(@")");
                    }
                }
                intIndex = mMatch.Index + mMatch.Length;
                intMatch++;
            }
            // Literal text after the last token closes the pattern.
            sbTarget.Append(strSource.Substring(intIndex, strSource.Length - intIndex));
        }
    }
}
