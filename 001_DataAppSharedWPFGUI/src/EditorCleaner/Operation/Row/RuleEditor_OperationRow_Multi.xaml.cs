/*
 * Code-behind for the multi-rule row editor view. Unlike the delete and split views, it does not
 * implement IRuleEditor.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row
{
	public partial class RuleEditor_OperationRow_Multi : UserControl
	{
		public RuleEditor_OperationRow_Multi()
		{
			InitializeComponent();

			// The Unloaded handler removes its own subscription.
			this.Unloaded += Control_Unloaded;
		}
		
		public RuleEditorModel_OperationRow_Multi ViewModel => (RuleEditorModel_OperationRow_Multi)DataContext;
		
		// Disposing Event Handling **********************************
		private void Control_Unloaded(object sender, RoutedEventArgs e)
		{
			// Unhook Event Handling
			Unloaded -= Control_Unloaded;
		}
	}
}
