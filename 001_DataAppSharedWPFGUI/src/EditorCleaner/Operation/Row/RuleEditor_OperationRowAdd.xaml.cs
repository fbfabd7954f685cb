/*
 * Code-behind for the row-add rule editor control. It exposes its DataContext as the row-add view
 * model and gives that model's rule to callers through IRuleEditor.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.Core.MVVM.Helper;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row
{
	public partial class RuleEditor_OperationRowAdd : UserControl, IRuleEditor
	{
		public RuleEditor_OperationRowAdd()
		{
			this.InitializeComponent();
			base.Unloaded += this.Control_Unloaded;
		}

		public RuleEditorModel_OperationRowAdd ViewModel
		{
			get
			{
				// This cast throws if DataContext holds another type, and returns null if
				// DataContext is null.
				return (RuleEditorModel_OperationRowAdd)base.DataContext;
			}
		}

		CleanRule_Base IRuleEditor.Rule
		{
			get
			{
				return this.ViewModel.Rule;
			}
		}

		private void Control_Unloaded(object sender, RoutedEventArgs e)
		{
			// The handler removes itself, so it runs at most once for each subscription made in
			// the constructor.
			base.Unloaded -= this.Control_Unloaded;
		}
	}
}
