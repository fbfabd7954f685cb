/*
 * Code-behind for the integer size field editor. On Loaded it fills the size combo box with four
 * bit widths: 8, 16, 32 and 64. Each entry is a key/value pair, so the width is the selected value
 * and the label is the text shown. ViewModel casts DataContext to the column-copy view model.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.Core.MVVM.Helper;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.SharedSchema
{
	public partial class FieldEditor_SizeInt : UserControl
	{
		public FieldEditor_SizeInt()
		{
			this.InitializeComponent();
			base.Loaded += this.Control_Loaded;
			base.Unloaded += this.Control_Unloaded;
		}

		private void Control_Loaded(object sender, RoutedEventArgs e)
		{
			// Binding SelectedValue to an int? gives one of 8, 16, 32 or 64, and picking "Big (64
			// bit)" yields 64.
			this.cbSize.SelectedValuePath = "Key";
			this.cbSize.DisplayMemberPath = "Value";
			this.cbSize.Items.Add(new KeyValuePair<int?, string>(new int?(8), "Tiny (8 bit)"));
			this.cbSize.Items.Add(new KeyValuePair<int?, string>(new int?(16), "Small (16 bit)"));
			this.cbSize.Items.Add(new KeyValuePair<int?, string>(new int?(32), "Normal (32 bit)"));
			this.cbSize.Items.Add(new KeyValuePair<int?, string>(new int?(64), "Big (64 bit)"));
		}

		private void Control_Unloaded(object sender, RoutedEventArgs e)
		{
			// Only the Unloaded handler is removed here; the Loaded subscription stays in place.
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
