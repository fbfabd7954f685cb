#region Imports

using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Text;

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators {
	/// <summary>
	/// Cell operation, add numbers
	/// </summary>
	public class ProcessorOperationCell_NumbersAdd: ProcessorOperationCell_Base {
		/// <summary>
		/// The number written for a row is Start + Step * row index, e.g. Start 10, Step 5, index 3
		/// gives 25.
		/// </summary>
		private readonly int _nStart;
		private readonly int _nStep;
		private readonly int _nZeroPadding;
		private readonly string _strTextPadding;
		private readonly Processor_AddTextAction _ataAdd;
		private readonly StringBuilder _sbBuffer = new StringBuilder();
		private string _strFormat;

		/// <summary>
		/// Constructor for the processor
		/// </summary>
		/// <param name="rbBuild">The built rule to build the new processor from</param>
		public ProcessorOperationCell_NumbersAdd(RuleOperationCell_NumbersAdd rbBuild)
			: base(rbBuild) {
			_nStart = rbBuild.Start;
			_nStep = rbBuild.Step;
			_nZeroPadding = rbBuild.ZeroPadding;
			_strTextPadding = rbBuild.TextPadding;
			_ataAdd = new Processor_AddTextAction(rbBuild.Position);
		}

		/// <summary>
		/// Initialises the processor
		/// </summary>
		/// <param name="processorContext">The processor context</param>
		public override void Initialise(IProcessorContext processorContext) {
			// The format string is built once per run; the buffer is then reused per cell.
			_sbBuffer.Length = 0;
			_sbBuffer.Append("{0");
			if (_nZeroPadding > 0) {
				_sbBuffer.Append(":");
				// One more zero than ZeroPadding is written, so ZeroPadding 2 gives "{0:000}" and
				// 7 is written as "007".
				_sbBuffer.Append('0', _nZeroPadding + 1);
			}		   
			_sbBuffer.Append("}");
			_strFormat = _sbBuffer.ToString();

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
			// A null or empty cell still gets a number, starting from an empty string.
			if (string.IsNullOrEmpty(strSource))
				strSource = string.Empty;

			var nInt = _nStart + (_nStep * processorContext.Index);
			_sbBuffer.Length = 0;
			_sbBuffer.AppendFormat(_strFormat, nInt);

			switch (_ataAdd.TextAction) {
				case Rule_AddTextAction.Action.AddFront:
				case Rule_AddTextAction.Action.AddEnd:
					// The padding text is only added on a side where the number does not sit at
					// the cell's start or end, so no stray padding reaches the outside of the
					// cell.
					if (!_ataAdd.IsAtStart(strSource, _sbBuffer.Length))
						_sbBuffer.Insert(0, _strTextPadding);
					if (!_ataAdd.IsAtEnd(strSource, _sbBuffer.Length))
						_sbBuffer.Append(_strTextPadding);
					break;
			}

			// The padded number is placed in the cell at the position the rule asks for.
			return _ataAdd.Process(strSource, _sbBuffer.ToString());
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
