#region Imports

using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Text.RegularExpressions;

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators {
	/// <summary>
	/// Cell operation, removes the numbers from the various parts, or whole cell
	/// </summary>
	public class ProcessorOperationCell_NumbersRemove: ProcessorOperationCell_Base {
		private readonly bool _bRemoveFront;
		private readonly bool _bRemoveEnd;
		private readonly RuleOperationCell_NumbersRemove.RemoveCentre _teAction;
		private readonly string _strCollapseTo;
		private readonly bool _bIncludeNonChars;
		private Regex _reFront;
		private Regex _reCentre;
		private Regex _reEnd;

		/// <summary>
		/// Constructor for the processor
		/// </summary>
		/// <param name="rbBuild">The built rule to build the new processor from</param>
		public ProcessorOperationCell_NumbersRemove(RuleOperationCell_NumbersRemove rbBuild)
			: base(rbBuild) {
			_bRemoveFront = rbBuild.RemoveFront;
			_bRemoveEnd = rbBuild.RemoveEnd;
			_teAction = rbBuild.CentreAction;
			_strCollapseTo = rbBuild.CentreCollapseTo;
			_bIncludeNonChars = rbBuild.IncludeNonChars;
		}

		/// <summary>
		/// Initialises the processor
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		public override void Initialise(IProcessorContext processorContext) {
			string strNum, strReCentre = string.Empty;

			if (_bIncludeNonChars)
				strNum = @"\W*\d+\W*";
			else
				strNum = @"\d+";
			// Without front removal, a lookbehind stops the centre pattern from taking digits that
			// begin the cell.
			if (!_bRemoveFront)
				strReCentre += @"(?<!^\d*)";
			strReCentre += strNum;
			// Without end removal, a lookahead stops the centre pattern from taking digits that
			// end the cell.
			if (!_bRemoveEnd)
				strReCentre += @"(?!\d*$)";

			// Singleline is set, but with no "." in these patterns it has no effect; ^ and $
			// anchor only at the whole cell's ends.
			_reFront = new Regex("^" + strNum, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
			_reCentre = new Regex(strReCentre, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
			_reEnd = new Regex(strNum + "$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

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
			// Null and empty cells are returned unchanged.
			if (string.IsNullOrEmpty(strSource))
				return strSource;

			string currentRes = strSource;

			//Remove the values
			if (_bRemoveFront)
				currentRes = _reFront.Replace(currentRes, string.Empty);
			// Front and end are removed before the centre pass, so centre matching sees the
			// already trimmed text; for "12ab34cd56" with all three set to Remove the result is
			// "abcd".
			if (_bRemoveEnd)
				currentRes = _reEnd.Replace(currentRes, string.Empty);

			switch (_teAction) {
				case RuleOperationCell_NumbersRemove.RemoveCentre.Collapse:
					// Collapse replaces every centre number run with the CollapseTo text, e.g.
					// "a1b22c" with "-" gives "a-b-c" when the front and end are left alone.
					currentRes = _reCentre.Replace(currentRes, _strCollapseTo);
					break;
				case RuleOperationCell_NumbersRemove.RemoveCentre.Remove:
					currentRes = _reCentre.Replace(currentRes, string.Empty);
					break;
				case RuleOperationCell_NumbersRemove.RemoveCentre.Leave:
					break;
			}
			return currentRes;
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
