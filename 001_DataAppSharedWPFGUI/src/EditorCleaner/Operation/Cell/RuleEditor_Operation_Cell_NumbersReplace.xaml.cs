/*
 * Lets the user edit a number-replacement cell rule: how numbers are matched, and which replace or
 * arithmetic action applies to them. The model derives enable flags and an operand label from the
 * rule's Match and Action values. OnRuleChanged re-raises those derived properties whenever the
 * matching rule property changes, so bound controls refresh. The enum choice lists come from the
 * display-list helper, and ShowReplace is a separate settable flag for the view.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Helper;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellNumbersReplace : UserControl, IRuleEditor
    {
        public RuleEditor_OperationCellNumbersReplace()
        {
            InitializeComponent();
            this.Unloaded += Control_Unloaded;
        }

        public RuleEditor_OperationCellNumbersReplaceModel ViewModel => (RuleEditor_OperationCellNumbersReplaceModel)DataContext;
        CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;
        private void Control_Unloaded(object sender, RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }

    public class RuleEditor_OperationCellNumbersReplaceModel : RuleEditorModel_Base<RuleOperationCell_NumbersReplace>, IEditorPanelReplace
    {
        #region Constructor
        public RuleEditor_OperationCellNumbersReplaceModel(ICleanerContainer documentContainer, RuleOperationCell_NumbersReplace ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
        #endregion

        #region Full Properties
        /// <summary>
        /// Starts true; the setter goes through SetAndNotify so bindings see changes.
        /// </summary>
        private bool _showReplace = true;
        public bool ShowReplace
        {
            get => _showReplace;
            set => SetAndNotify(ref _showReplace, value);
        }
        #endregion

        #region Read-Only Properties
        /// <summary>
        /// At most one of these two flags is true, when Match is Number or Offset; for any other
        /// Match value both are false.
        /// </summary>
        public bool EnableMatchNumber => Rule.Match == RuleOperationCell_NumbersReplace.ReplaceMatch.Number;
        public bool EnableMatchOffset => Rule.Match == RuleOperationCell_NumbersReplace.ReplaceMatch.Offset;
        /// <summary>
        /// Compares against the enum's default (its zero value), so the operand field is enabled
        /// for every action except that one.
        /// </summary>
        public bool EnableReplaceNumber => Rule.Action != default(RuleOperationCell_NumbersReplace.ReplaceOperation);
        /// <summary>
        /// Operands shown as "with:" for Replace, "value:" for Add and Subtract, "by:" for Multiply and Divide;
        /// any other action yields null and shows no label.
        /// </summary>
        public string ReplaceNumberLabel
        {
            get
            {
                switch (Rule.Action)
                {
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.Replace:
                        return "with:";
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.Add:
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.Subtract:
                        return "value:";
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.Multiply:
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.Divide:
                        return "by:";
                    default:
                        return null;
                }
            }
        }

        public IEnumerable<ListEntry<RuleOperationCell_NumbersReplace.ReplaceMatch>> ReplaceMatches => Enum<RuleOperationCell_NumbersReplace.ReplaceMatch>.GetDisplayList();
        public IEnumerable<ListEntry<RuleOperationCell_NumbersReplace.ReplaceOperation>> ReplaceOperations => Enum<RuleOperationCell_NumbersReplace.ReplaceOperation>.GetDisplayList();
        #endregion

        #region Property-Changed Handlers
        /// <summary>
        /// Matches on bare member names, since nameof(Rule.Match) is just "Match". For example,
        /// setting Action to Multiply arrives as "Action" and raises EnableReplaceNumber and
        /// ReplaceNumberLabel, and the label then reads "by:". Other names reach only the base
        /// handler.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Rule.Match):
                    this.RaisePropertyChanged(nameof(EnableMatchNumber));
                    this.RaisePropertyChanged(nameof(EnableMatchOffset));
                    break;

                case nameof(Rule.Action):
                    this.RaisePropertyChanged(nameof(EnableReplaceNumber));
                    this.RaisePropertyChanged(nameof(ReplaceNumberLabel));
                    break;
            }

            // Runs after the derived notifications, for every property name, including names not
            // handled above.
            base.OnRuleChanged(propertyName);
        }
        #endregion
    }
}
