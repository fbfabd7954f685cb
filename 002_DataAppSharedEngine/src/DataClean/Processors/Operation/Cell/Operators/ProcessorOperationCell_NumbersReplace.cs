#region Imports

using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators {
	/// <summary>
	/// Cell operation, finds numbers in the cell and replaces or modifies them
	/// </summary>
	public class ProcessorOperationCell_NumbersReplace: ProcessorOperationCell_Base {
		private readonly RuleOperationCell_NumbersReplace.ReplaceMatch _rmMatch;
		/// <summary>
		/// A null find value is only meaningful with match modes other than Number, where the
		/// comparison never succeeds.
		/// </summary>
		private readonly decimal? _decFind;
		private readonly bool _bMatchWholeNumber;
		private readonly bool _bMatchDecimalNumber;
		private readonly CultureInfo _ciParseRegion;

		private readonly int _intOffset;
		private readonly RuleOperationCell_NumbersReplace.OffsetPosition _opOffsetAnchor;

		private readonly RuleOperationCell_NumbersReplace.ReplaceOperation _roAction;
		private decimal? _decReplace;

		private readonly int _nDigits;
		private readonly int _nDecimalPlaces;
		private readonly bool _bIncludeThousand;
		private readonly CultureInfo _ciFormatRegion;

		private Regex _reNumber;
		private string _strFormat;

		private readonly StringBuilder _sbBuffer = new StringBuilder();

		/// <summary>
		/// Constructor for the processor
		/// </summary>
		/// <param name="rbBuild">The built rule to build the new processor from</param>
		public ProcessorOperationCell_NumbersReplace(RuleOperationCell_NumbersReplace rbBuild)
			: base(rbBuild) {
			_rmMatch = rbBuild.Match;
			_decFind = rbBuild.NumberFind;
			_bMatchWholeNumber = rbBuild.MatchWholeNumber;
			_bMatchDecimalNumber = rbBuild.MatchDecimalNumber;
			_ciParseRegion = rbBuild.ParseRegion;

			_intOffset = rbBuild.Offset;
			_opOffsetAnchor = rbBuild.OffsetAnchor;

			_roAction = rbBuild.Action;
			_decReplace = rbBuild.NumberReplace;

			_nDigits = rbBuild.Digits;
			_nDecimalPlaces = rbBuild.DecimalPlaces;
			_bIncludeThousand = rbBuild.IncludeThousand;
			_ciFormatRegion = rbBuild.FormatRegion;
		}

		/// <summary>
		/// Initialises the processor
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		public override void Initialise(IProcessorContext processorContext) {
			_sbBuffer.Length = 0;
			if (_bMatchWholeNumber)
				_sbBuffer.Append(@"(?<!\w)");
			// The number group allows an optional sign, so "-5" is read as one negative number.
			_sbBuffer.Append("(?<num>[+-]?[0-9]+");
			if (_bMatchDecimalNumber) {
				_sbBuffer.Append("(");
				// The decimal separator comes from the parse culture, so "3,5" is one number under
				// a culture that uses a comma.
				_sbBuffer.Append(Regex.Escape(_ciParseRegion.NumberFormat.NumberDecimalSeparator));
				_sbBuffer.Append("[0-9]+");
				_sbBuffer.Append(")?");
				_sbBuffer.Append("(");
				// The exponent part only exists when decimals are matched, e.g. "1.5e3".
				_sbBuffer.Append("e[+-]?[0-9]+");
				_sbBuffer.Append(")?");
			}
			_sbBuffer.Append(")");
			if (_bMatchWholeNumber)
				_sbBuffer.Append(@"\b");
			_reNumber = new Regex(_sbBuffer.ToString(), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);


			_sbBuffer.Length = 0;
			_sbBuffer.Append("{0:");
			if (_bIncludeThousand)
				_sbBuffer.Append("#,");
			if (_nDigits > 0)
				_sbBuffer.Append('0', Math.Max(1, _nDigits));
			else
				_sbBuffer.Append('0');
			if (_nDecimalPlaces > 0) {
				_sbBuffer.Append(".");
				// DecimalPlaces fixes the places written, rounding as needed, e.g. 2 writes 1.005
				// as "1.00" or "1.01" by the library's rounding.
				_sbBuffer.Append('0', _nDecimalPlaces);
			}
			_sbBuffer.Append("}");
			_strFormat = _sbBuffer.ToString();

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
			//Stop errors
			if (_reNumber == null)
				return false;
			//Only if there is a value
			if (string.IsNullOrEmpty(strSource))
				return false;

			//Only find if there's a match
			return _reNumber.IsMatch(strSource);
		}

		/// <summary>
		/// Get the expression from the rule
		/// </summary>
		/// <returns>The expression</returns>
		public override Regex GetMatchExpression() {
			return _reNumber;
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
			//We can't bother doing anything
			if (_rmMatch == RuleOperationCell_NumbersReplace.ReplaceMatch.Number && !_decFind.HasValue)
				return strSource;
			// Null and empty cells are returned unchanged after the no-op check above.
			if (string.IsNullOrEmpty(strSource))
				return strSource;

			var idxPos = -1;
			var idxLast = 0;
			_sbBuffer.Length = 0;

			//If it's an offset, determine where it is to stop at that point.
			var matches = _reNumber.Matches(strSource);

			if (_rmMatch == RuleOperationCell_NumbersReplace.ReplaceMatch.Offset) {
				switch (_opOffsetAnchor) {
					case RuleOperationCell_NumbersReplace.OffsetPosition.Front:
						// A Front offset counts matches from zero at the start, so offset 0 is the
						// first number.
						idxPos = _intOffset;
						break;
					case RuleOperationCell_NumbersReplace.OffsetPosition.End:
						// An End offset counts from the last match, e.g. 5 matches and offset 1
						// gives index 3; an offset beyond the count matches nothing.
						idxPos = matches.Count - _intOffset - 1;
						break;
				}
			}

			//Process the matches
			for (var i = 0; i < matches.Count; i++) {
				//Retrieve the number
				var grv = matches[i].Groups["num"];
				// The text between the previous number and this one is copied unchanged.
				_sbBuffer.Append(strSource.Substring(idxLast, grv.Index - idxLast));

				var outValue = grv.Value;
				// A value that fails to parse leaves outNumber as zero, so a Number match for zero
				// or arithmetic on it acts on zero.
				decimal.TryParse(outValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, _ciParseRegion, out var outNumber);

				//Determine whether it's a match, working through all of them
				var bMatch = false;
				switch (_rmMatch) {
					case RuleOperationCell_NumbersReplace.ReplaceMatch.Number:
						// Comparing with a null find value is always false.
						bMatch = outNumber == _decFind;
						break;
					case RuleOperationCell_NumbersReplace.ReplaceMatch.Offset:
						bMatch = i == idxPos;
						break;
					case RuleOperationCell_NumbersReplace.ReplaceMatch.All:
						bMatch = true;
						break;
				}

				if (bMatch) {
					//Either replace or add the value to the match; Keep_Match needs no number
					if (_decReplace.HasValue || _roAction == RuleOperationCell_NumbersReplace.ReplaceOperation.Keep_Match) {
						switch (_roAction) {
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Replace:
								outNumber = _decReplace.Value;
								break;
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Add:
								outNumber += _decReplace.Value;
								break;
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Subtract:
								outNumber -= _decReplace.Value;
								break;
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Multiply:
								outNumber *= _decReplace.Value;
								break;
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Divide:
								// Division by zero is skipped and the number is written unchanged
								// but still reformatted.
								if (_decReplace != 0)
									outNumber /= _decReplace.Value;
								break;
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Keep_Match:
								break;
						}

						//Format it to the correct precision
						outNumber = Normalize(outNumber);

						//Write it in the desired format
						_sbBuffer.AppendFormat(_ciFormatRegion, _strFormat, outNumber);
						//Continue with the next
						idxLast = grv.Index + grv.Length;
						continue;
					} else {
						switch (_roAction) {
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Add:
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Subtract:
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Multiply:
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Divide:
								//With no number given, the matched value is dropped
								break;
							case RuleOperationCell_NumbersReplace.ReplaceOperation.Replace:
								// Appending a null value writes nothing, so with no replacement
								// number every matched value is removed from the cell.
								_sbBuffer.Append(_decReplace);
								break;
						}
						idxLast = grv.Index + grv.Length;
						continue;
					}
				}

				//Write the number unmodified
				_sbBuffer.Append(outValue);
				idxLast = grv.Index + grv.Length;
			}

			//Write the end
			_sbBuffer.Append(strSource.Substring(idxLast, strSource.Length - idxLast));

			return _sbBuffer.ToString();
		}

		/// <summary>
		/// Finalise the processor
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		public override void Finalize(IProcessorContext processorContext) {
			base.Finalize(processorContext);
		}

		private decimal Normalize(decimal value) {
			return value / 1.0000000000000000000000000000M;
		}
	}
}
