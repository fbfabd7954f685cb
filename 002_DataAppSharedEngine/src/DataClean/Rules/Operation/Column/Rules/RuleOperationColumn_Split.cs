/*
 * Defines a column rule that splits the selected column into several columns. The new columns are
 * named by the entries of a SplitColumnCollection, and the source column can optionally be reused.
 * SplitOn picks the kind of separator, and SplitOnText supplies it for Text and
 * Regular_Expression. CreateSplitter turns these settings into an ISplitterToken. Every setter
 * refreshes executability when its value changes. A copy rebuilds the collection with new entries
 * and copies the three settings.
 */
using System.Xml.Serialization;

using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;

using WelmeLio.Core.Common;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Splitter;
using WelmeLio.Core.Text.Splitter.Interface;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules
{
	public class RuleOperationColumn_Split : RuleOperationColumn_Base
	{
		private readonly SplitColumnCollection _splitColumnCollection;

		/// <summary>
		/// When true, the source column counts as one of the outputs in CanExecute.
		/// </summary>
		private bool _useSourceColumn;

		private SplitType _splitOn = SplitType.Text;
		private string _splitOnText = "-";

		public enum SplitType
		{
			Tab,
			NewLine,
			Text,
			Regular_Expression
		}

		#region << Constructors >>
		public RuleOperationColumn_Split()
		{
			// The rule becomes the collection's parent, so adding or removing entries re-evaluates
			// CanExecute.
			_splitColumnCollection = new SplitColumnCollection(this);
		}
		private RuleOperationColumn_Split(RuleOperationColumn_Split ruleCopy) : base(ruleCopy)
		{
			_splitColumnCollection = new SplitColumnCollection(this, ruleCopy._splitColumnCollection);

			_splitOn = ruleCopy._splitOn;
			_splitOnText = ruleCopy._splitOnText;
			_useSourceColumn = ruleCopy._useSourceColumn;
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public override RuleTypeOperatorColumn RuleType => RuleTypeOperatorColumn.Split;
		public override string TypeName => "Split Column";

		public SplitColumnCollection SplitColumns => _splitColumnCollection;

		public SplitType SplitOn
		{
			get => _splitOn;
			set
			{
				if (this.SetAndNotifyChanging(ref _splitOn, value, nameof(SplitOn), NotifyChanging))
					RefreshExecutable();
			}
		}
		public string SplitOnText
		{
			get => _splitOnText;
			set
			{
				if (this.SetAndNotifyChanging(ref _splitOnText, value, nameof(SplitOnText), NotifyChanging))
					RefreshExecutable();
			}
		}
		public bool UseSourceColumn
		{
			get => _useSourceColumn;
			set
			{
				if (this.SetAndNotifyChanging(ref _useSourceColumn, value, nameof(UseSourceColumn), NotifyChanging))
					RefreshExecutable();
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns true for the two kinds that take their separator from SplitOnText.
		/// </summary>
		public bool IsText()
		{
			switch (_splitOn)
			{
				case SplitType.Text:
				case SplitType.Regular_Expression:
					return true;
			}

			return false;
		}
		public ISplitterToken CreateSplitter()
		{
			switch (_splitOn)
			{
				// Tab and NewLine ignore SplitOnText.
				case SplitType.Tab:
					return new StringSplitter("\t");
				case SplitType.NewLine:
					return new NewLineSplitter();
				case SplitType.Regular_Expression:
					return new RegexSplitter(_splitOnText);

				// Text, and any value not listed, uses SplitOnText as a literal separator.
				default:
					return new StringSplitter(_splitOnText);
			}
		}
		public override bool CanExecute()
		{
			bool bCanExecute = true;

			// The number of outputs is counted here. Two split entries, or one entry plus the
			// source column, give 2 and pass; a single entry alone gives 1 and fails.
			int intCount = _splitColumnCollection.Count;
			if (_useSourceColumn)
				intCount++;

			// Tab and NewLine need no text, so the flag stays true for them.
			switch (_splitOn)
			{
				case SplitType.Text:
					bCanExecute = !string.IsNullOrEmpty(_splitOnText);
					break;

				case SplitType.Regular_Expression:
					// The pattern must be non-empty and accepted by IsValidRegex.
					bCanExecute = !string.IsNullOrEmpty(_splitOnText) && _splitOnText.IsValidRegex();
					break;
			}

			return bCanExecute && intCount > 1 && base.CanExecute();
		}
		public override object Clone()
		{
			return new RuleOperationColumn_Split(this);
		}
		public override Processor_Base CreateProcessor()
		{
			return new ProcessorOperationColumn_Split(this);
		}
		#endregion
	}
}
