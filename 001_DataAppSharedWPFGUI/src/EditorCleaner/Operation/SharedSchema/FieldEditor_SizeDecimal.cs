/*
 * Code-behind for a WPF user control that builds its XAML content in the constructor. It exposes
 * its DataContext as a column-copy rule editor model and removes its own Unloaded handler on the
 * first unload.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.SharedSchema
{
    public partial class FieldEditor_SizeDecimal : UserControl
    {
        public FieldEditor_SizeDecimal()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Casts on every read, so it returns null while DataContext is null and throws
        /// InvalidCastException if DataContext holds another type.
        /// </summary>
        public RuleEditorModel_OperationColumnCopy ViewModel => (RuleEditorModel_OperationColumnCopy)DataContext;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }
}
