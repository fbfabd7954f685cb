/*
 * Pairs a WPF user control with a view model that edits one RuleOperationCell_SpaceAdd rule. The
 * control reads everything through its DataContext, which must hold the model, and
 * IRuleEditor.Rule hands that model's rule to callers. The model adds only a bindable list of the
 * rule's CharacterClass values.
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
    public partial class RuleEditor_OperationCellSpaceAdd : UserControl, IRuleEditor
    {
        public RuleEditor_OperationCellSpaceAdd()
        {
            InitializeComponent();
            this.Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// This is a plain cast: a DataContext of another type throws, and a null DataContext gives
        /// null, so reading Rule through it then fails.
        /// </summary>
        public RuleEditor_OperationCellSpaceAddModel ViewModel => (RuleEditor_OperationCellSpaceAddModel)DataContext;
        CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;
        private void Control_Unloaded(object sender, RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }

    public class RuleEditor_OperationCellSpaceAddModel : RuleEditorModel_Base<RuleOperationCell_SpaceAdd>
    {
        #region Constructor
        public RuleEditor_OperationCellSpaceAddModel(ICleanerContainer documentContainer, RuleOperationCell_SpaceAdd ruleEdit)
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
        /// Calls the display-list helper on every read, so the view can bind a choice list to the
        /// CharacterClass enum.
        /// </summary>
        public IEnumerable<ListEntry<RuleOperationCell_SpaceAdd.CharacterClass>> CharacterClasses => Enum<RuleOperationCell_SpaceAdd.CharacterClass>.GetDisplayList();
        #endregion
    }
}
