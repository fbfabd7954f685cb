/*
 * Code-behind for the row-split rule editor view, giving typed access to its view model and its
 * rule through IRuleEditor.
 */
using System.Windows;
using System.Windows.Controls;

using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row
{
	public partial class RuleEditor_OperationRowSplit : UserControl, IRuleEditor
	{
		public RuleEditor_OperationRowSplit()
		{
			InitializeComponent();

			this.Unloaded += Control_Unloaded;
		}

		public RuleEditorModel_OperationRowSplit ViewModel
			=> (RuleEditorModel_OperationRowSplit)DataContext;

		/// <summary>
		/// Reads through ViewModel, so DataContext must be set; a null DataContext here gives a
		/// NullReferenceException.
		/// </summary>
		CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;

		// Disposing Event Handling **********************************
		private void Control_Unloaded(object sender, RoutedEventArgs e)
		{
			// Unhook Event Handling
			Unloaded -= Control_Unloaded;
		}
	}
}
