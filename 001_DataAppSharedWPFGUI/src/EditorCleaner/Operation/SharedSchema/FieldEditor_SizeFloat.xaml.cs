/*
 * Code-behind for the float size field editor. Its ViewModel casts DataContext to the column-copy
 * view model, and the Unloaded handler only unsubscribes itself.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.Core.MVVM.Helper;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.SharedSchema
{
	public partial class FieldEditor_SizeFloat : UserControl
	{
		public FieldEditor_SizeFloat()
		{
			this.InitializeComponent();
			base.Unloaded += this.Control_Unloaded;
		}

		private void Control_Unloaded(object sender, RoutedEventArgs e)
		{
			base.Unloaded -= this.Control_Unloaded;
		}

		public RuleEditorModel_OperationColumnCopy ViewModel
		{
			get
			{
				return (RuleEditorModel_OperationColumnCopy)this.DataContext;
			}
		}
	}
}
