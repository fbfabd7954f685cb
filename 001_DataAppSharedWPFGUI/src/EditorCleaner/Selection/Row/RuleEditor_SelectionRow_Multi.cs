/*
 * Pairs a WPF user control with the view model it expects as its DataContext, for editing several
 * row selection rules at once. The control builds its XAML content, reads DataContext through
 * ViewModel, and removes its Unloaded handler on the first unload. The model hands the rule array
 * to RuleEditorModel_BaseMulti and defers disposal to it.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Row
{
    public partial class RuleEditor_SelectionRow_Multi : UserControl
    {
        public RuleEditor_SelectionRow_Multi()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Throws InvalidCastException if DataContext holds any type other than
        /// RuleEditor_SelectionRow_MultiModel.
        /// </summary>
        public RuleEditor_SelectionRow_MultiModel ViewModel => (RuleEditor_SelectionRow_MultiModel)DataContext;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }

    public class RuleEditor_SelectionRow_MultiModel : RuleEditorModel_BaseMulti<RuleSelectionRow_Base>
    {
        /// <summary>
        /// The array is typed as RuleSelectionRow_Base, so rules of different row selection kinds
        /// can share one editor.
        /// </summary>
        public RuleEditor_SelectionRow_MultiModel(ICleanerContainer documentContainer, RuleSelectionRow_Base[] rulesEdit)
            : base(documentContainer, rulesEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
