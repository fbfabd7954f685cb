#region Imports

using System.Linq;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Text;
using System.Text.RegularExpressions;

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators {
	/// <summary>
	/// Cell operation, search and replace
	/// </summary>
	public class ProcessorOperationCell_LookupReplace: ProcessorOperationCell_Base {
		/// <summary>
		/// Lookup items are applied in array order, so a later item sees the output of earlier
		/// replacements, not the original cell.
		/// </summary>
		private readonly LookupItemProc[] _newColumnList;
		private readonly bool _bMatchCase;
		private readonly bool _bWholeWord;
		private readonly bool _bWholeCell;
		private readonly bool _bIgnoreAccents;
		private readonly RuleOperationCell_LookupReplace.SearchOptions _soOptions;

		/// <summary>
		/// Constructor for the processor
		/// </summary>
		/// <param name="rbBuild">The built rule to build the new processor from</param>
		public ProcessorOperationCell_LookupReplace(RuleOperationCell_LookupReplace rbBuild)
			: base(rbBuild) {
			_bMatchCase = rbBuild.MatchCase;
			_bWholeWord = rbBuild.WholeWord;
			_bWholeCell = rbBuild.WholeCell;
			_bIgnoreAccents = rbBuild.IgnoreAccents;
			_soOptions = rbBuild.SearchType;
			// Each rule key becomes a search string and its value the replacement; a duplicate key
			// is not possible here only if the rule's lookup collection forbids it.
			_newColumnList = rbBuild.LookupItems.Select(lookup => new LookupItemProc() {
				SearchFor = lookup.Key,
				ReplaceWith = lookup.Value
			}).ToArray();
		}

		/// <summary>
		/// Whether to ignore accents on characters
		/// </summary>
		public bool IgnoreAccents => _bIgnoreAccents;

		/// <summary>
		/// The search options
		/// </summary>
		public RuleOperationCell_LookupReplace.SearchOptions Options => _soOptions;

		/// <summary>
		/// Initialises the processor
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		public override void Initialise(IProcessorContext processorContext) {
			//Initialise the lookup items
			foreach (var lookup in _newColumnList)
				lookup.Initialise(this);

			// The lookup items are initialised before the base, so each one can build its
			// expression from this processor's options while they are still in place.
			base.Initialise(processorContext);
		}

		/// <summary>
		/// Gets whether this processor supports the IsMatch method operation
		/// </summary>
		/// <returns>Whether this processor supports the IsMatch method</returns>
		public override bool SupportsMatch() {
			return true;
		}

		/// <summary>
		/// Whether the rule matches the column and cell
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		/// <param name="columnSource">The column of the cell to check</param>
		/// <param name="rowSource">The row from the data table</param>
		/// <param name="strSource">The cell value</param>
		/// <returns>Whether the rule matches the cell</returns>
		public override bool IsMatch(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource) {
			//Only find if there's a match
			foreach (var lookupItem in _newColumnList)
				//Run each rule over the value to change
				if (lookupItem.IsMatch(this, strSource))
					return true;

			// Returns true on the first lookup item that matches; with an empty lookup list
			// nothing ever matches.
			return false;
		}

		/// <summary>
		/// Get the expression from the rule
		/// </summary>
		/// <returns>The expression</returns>
		public override Regex GetMatchExpression() {
			return null;
		}

		/// <summary>
		/// Processes the cell value
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		/// <param name="columnSource">The source column</param>
		/// <param name="rowSource">The row from the data table</param>
		/// <param name="strSource">The primary cell's value</param>
		/// <returns>The new value for the cell</returns>
		public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource) {
			// Null and empty cells are returned as they are, so no lookup item sees them.
			if (string.IsNullOrEmpty(strSource))
				return strSource;

			//Only lookup and replace if it's a match
			foreach (var lookupItem in _newColumnList)
				//Run each rule over the value to change
				strSource = lookupItem.ProcessString(this, strSource);

			return strSource;
		}

		/// <summary>
		/// Finalise the processor
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		public override void Finalize(IProcessorContext processorContext) {
			base.Finalize(processorContext);
		}

		/// <summary>
		/// Builds one expression per search string from the match case, whole cell, whole word and
		/// search type options; returns null when the resulting pattern does not compile.
		/// </summary>
		internal Regex InitializeSearch(string strSearchFor) {
			var sb = new StringBuilder();
			// Multiline makes ^ and $ anchor at each line of a multi-line cell rather than only at
			// the cell's ends.
			var regexOptions = RegexOptions.Multiline | RegexOptions.Compiled;
			var bWildcard = _soOptions == RuleOperationCell_LookupReplace.SearchOptions.Wildcard;

			//Process match case
			if (!_bMatchCase)
				regexOptions |= RegexOptions.IgnoreCase;

			//Process whole cell first
			if (_bWholeCell)
				//At the start of the cell
				sb.Append("^");
			//Then whole word
			else if (_bWholeWord)
				//At the start of the cell or word
				sb.Append("(^|\\b)");
			//If we need to start with it, but not really needed when it's whole word`as \s+ does this
			else if (bWildcard)
				sb.Append("^");

			//Create the search string
			switch (_soOptions) {
				case RuleOperationCell_LookupReplace.SearchOptions.Normal:
					// Normal search text is escaped so characters such as "." or "(" match
					// literally.
					sb.Append(strSearchFor.EscapeRegex());
					break;
				case RuleOperationCell_LookupReplace.SearchOptions.Regular_Expression:
					// Regular expression text is used unchanged, so an invalid pattern falls
					// through to the catch and yields null.
					sb.Append(strSearchFor);
					break;
				case RuleOperationCell_LookupReplace.SearchOptions.Wildcard:
					sb.Append(strSearchFor.WildCardToRegexString());
					break;
			}

			//Process whole cell first
			if (_bWholeCell)
				//At the end of the cell
				sb.Append("$");
			//Then whole word
			else if (_bWholeWord)
				//At the end of the cell or word
				sb.Append("(\\b|$)");
			//If we need to end with it, but not really needed when it's whole word`as \s+ does this
			else if (bWildcard)
				sb.Append("$");

			//Create the expression
			try {
				// Compiled costs more to build but the expression is reused for every cell of the
				// run.
				return new Regex(sb.ToString(), regexOptions);
			} catch { }
			// Callers must allow for a null expression here when the pattern fails to compile.
			return null;
		}
		/// <summary>
		/// Prepares the replacement text for the chosen search type: Normal and Wildcard escape it
		/// so "$" is written literally, while Regular_Expression keeps group references such as
		/// "$1".
		/// </summary>
		internal string InitializeReplace(string strReplaceWith) {
			switch (_soOptions) {
				case RuleOperationCell_LookupReplace.SearchOptions.Normal:
					return strReplaceWith.EscapeRegexReplace();
				case RuleOperationCell_LookupReplace.SearchOptions.Regular_Expression:
					return strReplaceWith.UnescapeRegexTypeable();
				case RuleOperationCell_LookupReplace.SearchOptions.Wildcard:
					return strReplaceWith.EscapeRegexReplace();
			}
			// An unknown search type is treated like Normal and escaped.
			return strReplaceWith.EscapeRegexReplace();
		}
	}
}
