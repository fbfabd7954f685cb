/*
 * Code-behind for the variable-size field editor used for String and Binary fields. It exposes
 * DataContext as the column-copy view model, and the Unloaded handler only unsubscribes itself.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.Core.MVVM.Helper;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.SharedSchema
{
	public partial class FieldEditor_SizeVariable : UserControl
	{
		public FieldEditor_SizeVariable()
		{
			this.InitializeComponent();
			base.Unloaded += this.Control_Unloaded;
		}

		public RuleEditorModel_OperationColumnCopy ViewModel
		{
			get
			{
				return (RuleEditorModel_OperationColumnCopy)this.DataContext;
			}
		}

		private void Control_Unloaded(object sender, RoutedEventArgs e)
		{
			base.Unloaded -= this.Control_Unloaded;
		}
	}
}
