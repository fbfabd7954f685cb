/*
 * Defines a rule that splits a column's text into rows. The rows come from the inherited row
 * selector and the column from ColumnSelectorID. SplitOn picks the separator kind, and SplitOnText
 * is used only for Text and Regular_Expression. CreateSplitter turns these settings into an
 * ISplitterToken. CanExecute requires usable separator text where it applies, a non-empty column
 * selector ID and the base row selector check. Changes to the selector, the kind or the text
 * trigger a refresh.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Splitter;
using WelmeLio.Core.Text.Splitter.Interface;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules {
    public class RuleOperationRow_Split : RuleOperationRow_Base {
        public enum AddFill { Empty, Clone }
        public enum SplitType { Tab, NewLine, Text, Regular_Expression }
        /// <summary>
        /// The defaults are no column selected, Text splitting on "-", and cloning the other values
        /// into the new rows. Unlike the add rule, Fill defaults to Clone here.
        /// </summary>
        private Guid _selectorIDColumn = Guid.Empty;
        private SplitType _splitOn = SplitType.Text;
        private string _splitOnText = "-";
        private AddFill _addFill = AddFill.Clone;

        public RuleOperationRow_Split() {
        }

        private RuleOperationRow_Split(RuleOperationRow_Split ruleCopy) : base(ruleCopy) {
            _selectorIDColumn = ruleCopy._selectorIDColumn;
            _splitOn = ruleCopy._splitOn;
            _splitOnText = ruleCopy._splitOnText;
            _addFill = ruleCopy._addFill;
        }
        [XmlIgnore]
        public override RuleTypeOperatorRow RuleType => RuleTypeOperatorRow.Split;
        [XmlIgnore]
        public override string TypeName => "Split Row";
        [XmlIgnore]
        public RuleSelectionColumn_Base ColumnSelector => this.GetRootElementFull()?.ResolveColumnSelector(_selectorIDColumn) as RuleSelectionColumn_Base;
        public Guid ColumnSelectorID {
            get => _selectorIDColumn;
            set {
                // A new column ID changes executability and which selectors are in use, so the
                // refresh and the usage recount both run before the change is announced.
                if (SetAndNotifyChanging(ref _selectorIDColumn, value, nameof(ColumnSelectorID), NotifyChanging)) {
                    RefreshExecutable();
                    RefreshSelectorUsageCount();
                    NotifyChanged(nameof(ColumnSelectorID));
                }
            }
        }
        public SplitType SplitOn {
            get => _splitOn;
            set {
                if (SetAndNotifyChanging(ref _splitOn, value, nameof(SplitOn), NotifyChanging)) {
                    RefreshExecutable();
                }
            }
        }
        public string SplitOnText {
            get => _splitOnText;
            set {
                if (SetAndNotifyChanging(ref _splitOnText, value, nameof(SplitOnText), NotifyChanging)) {
                    RefreshExecutable();
                }
            }
        }
        public AddFill Fill {
            get => _addFill;
            set => SetAndNotifyChanging(ref _addFill, value, nameof(Fill), NotifyChanging);
        }

        /// <summary>
        /// Reports whether the current kind reads SplitOnText: true for Text and
        /// Regular_Expression, false for Tab and NewLine.
        /// </summary>
        public bool IsText() {
            switch (_splitOn) {
                case SplitType.Regular_Expression:
                case SplitType.Text:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Tab and NewLine ignore SplitOnText. Regular_Expression builds a RegexSplitter from the
        /// text, and Text falls to the default branch as a plain StringSplitter on the text.
        /// </summary>
        public ISplitterToken CreateSplitter() {
            switch (_splitOn) {
                case SplitType.Tab:
                    return new StringSplitter("\t");
                case SplitType.NewLine:
                    return new NewLineSplitter();
                case SplitType.Regular_Expression:
                    return new RegexSplitter(_splitOnText);
                default:
                    return new StringSplitter(_splitOnText);
            }
        }
        /// <summary>
        /// Tab and NewLine leave valid as true. For example, Text with an empty SplitOnText gives
        /// false however the selectors are set. Regular_Expression also needs the text to pass
        /// IsValidRegex.
        /// </summary>
        public override bool CanExecute() {
            var valid = true;
            switch (_splitOn) {
                case SplitType.Regular_Expression:
                    valid = !string.IsNullOrEmpty(_splitOnText) && _splitOnText.IsValidRegex();
                    break;
                case SplitType.Text:
                    valid = !string.IsNullOrEmpty(_splitOnText);
                    break;
            }
            // Only the row selector is checked by the base; ColumnSelectorID is checked here.
            return valid && _selectorIDColumn != Guid.Empty && base.CanExecute();
        }
        public override object Clone() {
            return new RuleOperationRow_Split(this);
        }
        public override Processor_Base CreateProcessor() {
            return new ProcessorOperationRow_Split(this);
        }
    }
}
