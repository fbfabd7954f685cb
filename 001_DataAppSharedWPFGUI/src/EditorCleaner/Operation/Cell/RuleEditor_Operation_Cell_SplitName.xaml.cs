/*
 * Lets the user edit a name-splitting cell rule whose Action picks swap, move, copy or delete
 * between positions. The model turns Action into the two caption words shown around the position
 * inputs, and into a flag that hides the second position. OnRuleChanged raises all three together
 * when Action changes, so the view relabels itself. Changes to any other rule property raise
 * nothing here.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.Helper;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellSplitName : UserControl, IRuleEditor
    {
        public RuleEditor_OperationCellSplitName()
        {
            InitializeComponent();
            this.Unloaded += Control_Unloaded;
        }

        public RuleEditor_OperationCellSplitNameModel ViewModel => (RuleEditor_OperationCellSplitNameModel)DataContext;
        CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;
        private void Control_Unloaded(object sender, RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }

    public class RuleEditor_OperationCellSplitNameModel : RuleEditorModel_Base<RuleOperationCell_SplitName>
    {
        #region Constructor
        public RuleEditor_OperationCellSplitNameModel(ICleanerContainer documentContainer, RuleOperationCell_SplitName ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
        #endregion

        #region Read-Only Properties
        /// <summary>
        /// Caption before the first position: the action's own name for Swap, Move and Copy, "At"
        /// for Delete, and an empty string for any other Action value.
        /// </summary>
        public string Position1Name
        {
            get
            {
                switch (Rule.Action)
                {
                    case RuleOperationCell_SplitName.SplitAction.Swap:
                        return "Swap";
                    case RuleOperationCell_SplitName.SplitAction.Move:
                        return "Move";
                    case RuleOperationCell_SplitName.SplitAction.Copy:
                        return "Copy";
                    case RuleOperationCell_SplitName.SplitAction.Delete:
                        return "At";
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// Word joining the two positions; Delete has no second position, so it falls to the empty
        /// default.
        /// </summary>
        public string Position2Name
        {
            get
            {
                switch (Rule.Action)
                {
                    case RuleOperationCell_SplitName.SplitAction.Swap:
                        return "with";
                    case RuleOperationCell_SplitName.SplitAction.Move:
                    case RuleOperationCell_SplitName.SplitAction.Copy:
                        return "to";
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// Delete works on a single position, so the second position is hidden only for Delete.
        /// </summary>
        public bool ShowPosition2 => (Rule.Action == RuleOperationCell_SplitName.SplitAction.Delete) ? false : true;

        #endregion

        #region Property-Changed Handlers
        /// <summary>
        /// Only Action is handled; this override raises nothing for other names and does not pass
        /// them on to the base. For example, switching Action from Move to Delete raises all three,
        /// after which ShowPosition2 is false, Position1Name is "At" and Position2Name is empty.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Rule.Action):
                    this.RaisePropertyChanged(nameof(ShowPosition2));
                    this.RaisePropertyChanged(nameof(Position1Name));
                    this.RaisePropertyChanged(nameof(Position2Name));
                    break;
            }
        }
        #endregion
    }
}
