/*
 * Chooses the editor template for a field by its storage type. String and Binary share the
 * variable-size editor, while DateTime, Integer, Float and Decimal each have their own. Any other
 * storage type uses "editorSimple", and items that are not a StorageType go to the base selector.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using DataApp.Shared.WPFGUI.EditorCleaner.Selection.Column;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Selectors
{
	public class FieldTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is StorageType)
			{
				StorageType storageType = (StorageType)item;
				// Storage types with no case below keep this default key.
				string resourceKey = "editorSimple";
				switch (storageType)
				{
					case StorageType.String:
					case StorageType.Binary:
						resourceKey = "editorSizeVariable";
						break;
					case StorageType.DateTime:
						resourceKey = "editorSizeDateTime";
						break;
					case StorageType.Integer:
						resourceKey = "editorSizeInt";
						break;
					case StorageType.Float:
						resourceKey = "editorSizeFloat";
						break;
					case StorageType.Decimal:
						resourceKey = "editorSizeDecimal";
						break;
				}
				// FindResource searches the container and its ancestors for the key, and throws if
				// no resource matches.
				return (container as FrameworkElement).FindResource(resourceKey) as DataTemplate;
			}
			return base.SelectTemplate(item, container);
		}
	}
}
