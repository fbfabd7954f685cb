/*
 * Inserts a space between a run of a chosen character class and a neighbouring character from a
 * contrasting class. The constructor copies the rule settings, and Initialise builds up to two
 * expressions, one for before and one for after, depending on the placement. ProcessValue applies
 * the before pass, then the after pass, then trims the result. Initialise must run before
 * ProcessValue; otherwise both expressions are null and the value is only trimmed.
 */
#region Imports

using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Text;
using System.Text.RegularExpressions;

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators {
	/// <summary>
	/// Cell operation, adds a space before or after the desired character types
	/// </summary>
	public class ProcessorOperationCell_SpaceAdd: ProcessorOperationCell_Base {
		private readonly string _strSpecificChars;
		private readonly RuleOperationCell_SpaceAdd.CharacterClass _ccExpSource;
		private readonly RuleOperationCell_SpaceAdd.Placement _pExpWhere;
		/// <summary>
		/// Set in Initialise only when the placement is not After; a null value tells ProcessValue
		/// to skip this pass.
		/// </summary>
		private Regex _reExpandBefore;
		private Regex _reExpandAfter;

		/// <summary>
		/// Constructor for the processor
		/// </summary>
		/// <param name="rbBuild">The built rule to build the new processor from</param>
		public ProcessorOperationCell_SpaceAdd(RuleOperationCell_SpaceAdd rbBuild)
			: base(rbBuild) {
			_strSpecificChars = rbBuild.SpecificCharacters;
			_ccExpSource = rbBuild.ExpandSource;
			_pExpWhere = rbBuild.ExpandWhere;
		}

		/// <summary>
		/// Initialises the processor
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		public override void Initialise(IProcessorContext processorContext) {
			var sb = new StringBuilder();
			string strClassChars = string.Empty, strClassInverse = string.Empty;

			// The inverse class lists which neighbours trigger a space. For example,
			// Capital_Letters on "helloWorld" matches "o" then "W", which becomes "hello World".
			switch (_ccExpSource) {
				case RuleOperationCell_SpaceAdd.CharacterClass.Capital_Letters:
					strClassChars = "[A-Z]";
					strClassInverse = "[a-z0-9]";
					break;
				case RuleOperationCell_SpaceAdd.CharacterClass.Letters:
					strClassChars = "[A-Za-z]";
					// Only digits count as neighbours here, so letters next to spaces or
					// punctuation are left alone.
					strClassInverse = "[0-9]";
					break;
				case RuleOperationCell_SpaceAdd.CharacterClass.Lower_Letters:
					strClassChars = "[a-z]";
					strClassInverse = "[A-Z0-9]";
					break;
				case RuleOperationCell_SpaceAdd.CharacterClass.Numbers:
					strClassChars = "[0-9]";
					strClassInverse = "[A-Za-z]";
					break;
				case RuleOperationCell_SpaceAdd.CharacterClass.Punctuation:
					strClassChars = @"[^A-Za-z0-9\s]";
					strClassInverse = @"[A-Za-z0-9]";
					break;
				case RuleOperationCell_SpaceAdd.CharacterClass.Specific_Characters:
					strClassChars = "[" + _strSpecificChars.EscapeRegex() + "]";
					// The inverse excludes whitespace as well as the chosen characters, so a
					// character that already has a space beside it is not matched.
					strClassInverse = "[^" + _strSpecificChars.EscapeRegex() + @"\s]";
					break;
			}
			if (_pExpWhere != RuleOperationCell_SpaceAdd.Placement.After) {
				sb.Length = 0;
				sb.Append("(?<pre>");
				sb.Append(strClassInverse);
				sb.Append(")");
				sb.Append("(?<char>");
				sb.Append(strClassChars);
				// The + takes a whole run as one match, so "xABC" becomes "x ABC" and the letters
				// inside the run are not split.
				sb.Append("+)");
				_reExpandBefore = new Regex(sb.ToString(), RegexOptions.Compiled | RegexOptions.Singleline);
			}
			if (_pExpWhere != RuleOperationCell_SpaceAdd.Placement.Before) {
				sb.Length = 0;
				sb.Append("(?<char>");
				sb.Append(strClassChars);
				sb.Append("+)");
				sb.Append("(?<pst>");
				sb.Append(strClassInverse);
				sb.Append(")");
				_reExpandAfter = new Regex(sb.ToString(), RegexOptions.Compiled | RegexOptions.Singleline);
			}


			base.Initialise(processorContext);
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
			// With no specific characters, the value is returned as it is, without the trim the
			// other paths apply.
			if (_ccExpSource == RuleOperationCell_SpaceAdd.CharacterClass.Specific_Characters
					&& string.IsNullOrEmpty(_strSpecificChars))
				return strSource;
			// Null becomes empty so that the Trim at the end is never called on null.
			if (string.IsNullOrEmpty(strSource))
				strSource = string.Empty;
			var strRes = strSource;

			if (_reExpandBefore != null)
				strRes = _reExpandBefore.Replace(strRes, "${pre} ${char}");
			// This pass runs on the before-pass output. For example, Capital_Letters with both
			// placements on "aBc" gives "a Bc", then "a B c".
			if (_reExpandAfter != null)
				strRes = _reExpandAfter.Replace(strRes, "${char} ${pst}");

			// Trim also removes whitespace that was already at the ends of the source value.
			return strRes.Trim();
		}

		/// <summary>
		/// Finalise the processor
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		public override void Finalize(IProcessorContext processorContext) {
			base.Finalize(processorContext);
		}
	}
}
