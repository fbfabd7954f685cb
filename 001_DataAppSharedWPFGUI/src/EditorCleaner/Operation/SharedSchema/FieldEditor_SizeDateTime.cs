/*
 * Code-behind for a WPF user control that, once loaded, fills the cbSize combo box with three size
 * choices keyed by nullable ints. It also exposes its DataContext as a column-copy rule editor
 * model.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.SharedSchema
{
    public partial class FieldEditor_SizeDateTime : UserControl
    {
        public FieldEditor_SizeDateTime()
        {
            InitializeComponent();

            Loaded += Control_Loaded;
            Unloaded += Control_Unloaded;
        }

        public RuleEditorModel_OperationColumnCopy ViewModel => (RuleEditorModel_OperationColumnCopy)DataContext;

        /// <summary>
        /// Items are added straight to the Items collection, which WPF allows only while the combo
        /// box has no ItemsSource set.
        /// </summary>
        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // With these paths, the list shows the string Value while SelectedValue holds the int?
            // Key; picking "Big", for example, sets SelectedValue to 2.
            cbSize.SelectedValuePath = "Key";
            cbSize.DisplayMemberPath = "Value";
            cbSize.Items.Add(new KeyValuePair<int?, string>(0, "Small"));
            cbSize.Items.Add(new KeyValuePair<int?, string>(1, "Normal"));
            cbSize.Items.Add(new KeyValuePair<int?, string>(2, "Big"));
        }
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }
}
