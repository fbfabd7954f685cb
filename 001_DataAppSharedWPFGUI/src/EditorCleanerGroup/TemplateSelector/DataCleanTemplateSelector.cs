/*
 * Chooses the WPF DataTemplate for an entry in the cleaner's rule lists by looking at the entry's
 * rule class. The rule is taken from the item's Model property when it has one, or else from the
 * item itself. Each rule class maps to a resource key, and the key is looked up from the
 * container.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.TemplateSelector
{
	public class DataCleanTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate? SelectTemplate(object item, DependencyObject container)
		{
			// The rule lists hold view items (ItemList/ItemSelect) that carry the rule as Model.
			DataApp.Shared.Engine.DataClean.Rules.CleanRule_Base? rule = (item?.GetType().GetProperty("Model")?.GetValue(item) ?? item) as DataApp.Shared.Engine.DataClean.Rules.CleanRule_Base;

			// This home view key is the fallback: it is used when the item is not a
			// CleanRule_Base, or when its RuleClass matches no case below (the default branch
			// keeps it).
			string? resourceString = "DataStream.Cleaner.Templates.Home.View";

			if (rule is not null)
			{
				switch (rule.RuleClass)
				{
					case DataApp.Shared.Engine.DataClean.Constant.RuleClass.SelectorColumn:
						resourceString = "DataStream.Cleaner.Templates.ColumnSelector.View";
						break;
					case DataApp.Shared.Engine.DataClean.Constant.RuleClass.SelectorRow:
						resourceString = "DataStream.Cleaner.Templates.RowSelector.View";
						break;
					case DataApp.Shared.Engine.DataClean.Constant.RuleClass.OperatorColumn:
						resourceString = "DataStream.Cleaner.Templates.ColumnOperator.View";
						break;
					case DataApp.Shared.Engine.DataClean.Constant.RuleClass.OperatorRow:
						resourceString = "DataStream.Cleaner.Templates.RowOperator.View";
						break;
					case DataApp.Shared.Engine.DataClean.Constant.RuleClass.OperatorCell:
						resourceString = "DataStream.Cleaner.Templates.CellOperator.View";
						break;
					default:
						break;
				}
			}

			if (string.IsNullOrEmpty(resourceString) == false) 
			{
				// FindResource searches up the element tree from the container and then the
				// application resources, and throws if the key is not found. The `as` cast yields
				// null when the resource exists but is not a DataTemplate.
				return (container as FrameworkElement)!.FindResource(resourceString) as DataTemplate;
			}

			return null;
		}
	}
}
