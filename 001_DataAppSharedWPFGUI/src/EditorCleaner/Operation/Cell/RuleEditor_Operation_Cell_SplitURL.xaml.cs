/*
 * Control and model for a RuleOperationCell_SplitURL rule. The model has no derived properties, so
 * it only forwards the container and the rule to its base and leaves OnRuleChanged empty.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellSplitURL : UserControl, IRuleEditor
    {
        public RuleEditor_OperationCellSplitURL()
        {
            InitializeComponent();
            this.Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// This is a plain cast of DataContext; a DataContext of another type throws here.
        /// </summary>
        public RuleEditor_OperationCellSplitURLModel ViewModel => (RuleEditor_OperationCellSplitURLModel)DataContext;
        CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;
        private void Control_Unloaded(object sender, RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }

    public class RuleEditor_OperationCellSplitURLModel : RuleEditorModel_Base<RuleOperationCell_SplitURL>
    {
        #region Constructor
        public RuleEditor_OperationCellSplitURLModel(ICleanerContainer documentContainer, RuleOperationCell_SplitURL ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
        #endregion

        #region Property-Changed Handlers
        /// <summary>
        /// The body is empty, so rule property changes trigger no notifications from this model,
        /// and the base OnRuleChanged is not run for them.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
        }
        #endregion
    }
}
