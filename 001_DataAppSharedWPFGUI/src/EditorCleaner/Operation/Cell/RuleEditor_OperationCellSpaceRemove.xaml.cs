/*
 * Pairs a control and a model for a RuleOperationCell_SpaceRemove rule with no extra bindable
 * state: the model only passes the container and the rule to its base, and the control exposes
 * that rule through IRuleEditor.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellSpaceRemove : UserControl, IRuleEditor
    {
        public RuleEditor_OperationCellSpaceRemove()
        {
            InitializeComponent();
            this.Unloaded += Control_Unloaded;
        }

        public RuleEditor_OperationCellSpaceRemoveModel ViewModel => (RuleEditor_OperationCellSpaceRemoveModel)DataContext;
        CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;
        /// <summary>
        /// The handler unsubscribes itself on the first Unloaded, so it runs at most once for the
        /// subscription made in the constructor.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }

    public class RuleEditor_OperationCellSpaceRemoveModel : RuleEditorModel_Base<RuleOperationCell_SpaceRemove>
    {
        #region Constructor
        public RuleEditor_OperationCellSpaceRemoveModel(ICleanerContainer documentContainer, RuleOperationCell_SpaceRemove ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        /// <summary>
        /// Adds no cleanup of its own; all disposal work is in the base.
        /// </summary>
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
        #endregion
    }
}
