/*
 * Pairs a WPF user control with the view model it expects as its DataContext, for editing several
 * column selection rules at once. The control builds its XAML content, reads DataContext through
 * ViewModel, and removes its Unloaded handler on the first unload. The model passes the array of
 * rules to RuleEditorModel_BaseMulti and leaves disposal to it.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.Helper;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Column
{
    public partial class RuleEditor_SelectionColumn_Multi : UserControl
    {
        public RuleEditor_SelectionColumn_Multi()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Throws InvalidCastException if DataContext holds any type other than
        /// RuleEditor_SelectionColumn_MultiModel.
        /// </summary>
        public RuleEditor_SelectionColumn_MultiModel ViewModel => (RuleEditor_SelectionColumn_MultiModel)DataContext;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }

    public class RuleEditor_SelectionColumn_MultiModel : RuleEditorModel_BaseMulti<RuleSelectionColumn_Base>
    {
        /// <summary>
        /// The array is typed as RuleSelectionColumn_Base, so rules of different column selection
        /// kinds can be edited together.
        /// </summary>
        public RuleEditor_SelectionColumn_MultiModel(ICleanerContainer documentContainer, RuleSelectionColumn_Base[] rulesEdit)
            : base(documentContainer, rulesEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
