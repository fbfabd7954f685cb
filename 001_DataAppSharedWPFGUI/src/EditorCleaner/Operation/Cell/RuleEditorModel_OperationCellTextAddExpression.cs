/*
 * Editor view model for a cell rule whose text expression is typed in an AvalonEdit document. Each
 * text change in the document is copied whole into Rule.Expression; the rule's text is read into
 * the document only once, in the constructor. Caret and selection positions come in through three
 * properties and drive two insert commands. One inserts a template from ExpressionTemplate, the
 * other a bracketed variable token, and each replaces the selection if there is one or else
 * inserts at the caret.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
	using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
	using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
	using ICSharpCode.AvalonEdit.Document;
	using WelmeLio.Core.MVVM.Extensions;
	using WelmeLio.Core.MVVM.Helper;
	using WelmeLio.Core.Text.Common;
	using WelmeLio.Core.TextTable.Storage.Shared.Constants;
	using System;
	using System.Collections.Generic;
	using System.Windows.Input;

	public class RuleEditorModel_OperationCellTextAddExpression
		: RuleEditorModel_Base<RuleOperationCell_TextAddExpression>
	{
		/// <summary>
		/// Caret offset and selection, set through the properties below and read by both insert
		/// commands.
		/// </summary>
		private int _intSourcePosition;
		private int _intSourceSelStart;
		private int _intSourceSelLength;
		private readonly TextDocument _textDocumentSource = new TextDocument();

		public RuleEditorModel_OperationCellTextAddExpression(ICleanerContainer documentContainer, RuleOperationCell_TextAddExpression ruleEdit)
			: base(documentContainer, ruleEdit)
		{
			// A size limit of zero keeps no undo history for this document.
			_textDocumentSource.UndoStack.SizeLimit = 0;
			// The text is loaded before the handler is attached, so this first load does not write
			// back to the rule.
			_textDocumentSource.Text = Rule.Expression;
			_textDocumentSource.TextChanged += _textDocumentSource_TextChanged;
		}

		protected override void DisposeObject()
		{
			// Unsubscribing stops the document from writing into the rule after disposal.
			_textDocumentSource.TextChanged -= _textDocumentSource_TextChanged;
			base.DisposeObject();
		}

		public TextDocument TextDocument
		{
			get
			{
				return _textDocumentSource;
			}
		}

		public int SourcePosition
		{
			get
			{
				return _intSourcePosition;
			}
			set
			{
				this.SetAndNotify(ref _intSourcePosition, value, nameof(SourcePosition));
			}
		}

		public int SourceSelectionStart
		{
			get
			{
				return _intSourceSelStart;
			}
			set
			{
				this.SetAndNotify(ref _intSourceSelStart, value, nameof(SourceSelectionStart));
			}
		}

		public int SourceSelectionLength
		{
			get
			{
				return _intSourceSelLength;
			}
			set
			{
				this.SetAndNotify(ref _intSourceSelLength, value, nameof(SourceSelectionLength));
			}
		}

		public IEnumerable<ListEntry<StorageType>> DataTypes
		{
			get
			{
				return Enum<StorageType>.GetDisplayList();
			}
		}

		private RelayCommand _cmdCommandInsert;
		public ICommand CommandInsertCommand
		{
			get
			{
				return _cmdCommandInsert ?? (_cmdCommandInsert = new RelayCommand(ActionCommandInsert, CanCommandInsert));
			}
		}

		private RelayCommand _cmdVariableInsert;
		public ICommand VariableInsertVariable
		{
			get
			{
				return _cmdVariableInsert ?? (_cmdVariableInsert = new RelayCommand(ActionVariableInsert, CanVariableInsert));
			}
		}

		private void ActionCommandInsert(object objParam)
		{
			string strCommand = WelmeLio.Core.Expression.Helper.ExpressionTemplate.GetTemplate(objParam.GetParameter(String.Empty));
			// A null template leaves the document unchanged.
			if (strCommand != null)
			{
				// With a selection, for example start 4 and length 3, those three characters are
				// replaced; with none, the text goes in at SourcePosition.
				if (_intSourceSelLength > 0)
				{
					_textDocumentSource.Replace(_intSourceSelStart, _intSourceSelLength, strCommand);
				}
				else
				{
					_textDocumentSource.Insert(_intSourcePosition, strCommand);
				}
			}
		}

		private bool CanCommandInsert(object objParam)
		{
			return true;
		}

		private void ActionVariableInsert(object objParam)
		{
			string strVariable = String.Empty;
			// Index, Prev and Next map to [#1], [-1] and [+1]; any other parameter inserts [???].
			switch (objParam.GetParameter(String.Empty))
			{
				case "Index":
					strVariable = "#1";
					break;

				case "Prev":
					strVariable = "-1";
					break;

				case "Next":
					strVariable = "+1";
					break;

				default:
					strVariable = "???";
					break;
			}

			if (!String.IsNullOrEmpty(strVariable))
			{
				if (_intSourceSelLength > 0)
				{
					_textDocumentSource.Replace(_intSourceSelStart, _intSourceSelLength, "[" + strVariable + "]");
				}
				else
				{
					_textDocumentSource.Insert(_intSourcePosition, "[" + strVariable + "]");
				}
			}
		}

		private bool CanVariableInsert(object objParam)
		{
			return true;
		}

		/// <summary>
		/// Copies the whole document text into the rule on every change, including edits made by
		/// the insert commands.
		/// </summary>
		private void _textDocumentSource_TextChanged(object sender, EventArgs e)
		{
			Rule.Expression = _textDocumentSource.Text;
		}

	}
}
