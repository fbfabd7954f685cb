/*
 * Turns a data-cleaning rule object into its icon for WPF bindings. Convert reads the rule's exact
 * runtime type and looks it up in a dictionary that is built once per converter instance, on first
 * use. The result is a base resource name, which gets a "-small" or "-large" suffix depending on
 * SmallIcon. That full key is then looked up in the running application's resources, and the
 * result is returned as an ImageSource. Values that are not rules, and rule types with no entry,
 * produce null. The conversion only goes from rule to image.
 */
using System;
using System.Collections.Generic;

using System.Windows.Data;
using System.Windows.Media;

using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;

using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Converter
{
    /// <summary>
    /// Declares the source and target types of the conversion for WPF tooling; it does not check
    /// values at run time.
    /// </summary>
    [ValueConversion(typeof(CleanRule_Base), typeof(ImageSource))]
    public class DataCleanerToImageConverter : IValueConverter
    {
        public DataCleanerToImageConverter()
        {
            // Defaults to the "-small" icon variants. Set SmallIcon to false, for example in XAML,
            // to use the "-large" ones.
            SmallIcon = true;
        }

        public bool SmallIcon { get; set; }

        /// <summary>
        /// Filled on first read of Mappers and then reused for every later Convert call on this
        /// instance.
        /// </summary>
        private Dictionary<Type, string> _dictMappers;
        private Dictionary<Type, string> Mappers
        {
            get // [so get is private as is the dictionary]
            {
                if (_dictMappers == null)
                {
                    _dictMappers = new Dictionary<Type, string>();

                    // Keys must match the rule's exact runtime type. Convert uses GetType and does
                    // not walk the inheritance chain, so a subclass of a mapped rule finds no
                    // entry.
                    _dictMappers[typeof(RuleSelectionColumn_All)] = "table-column-ok";
                    _dictMappers[typeof(RuleSelectionColumn_Range)] = "table-column-data-storage";
                    _dictMappers[typeof(RuleSelectionColumn_List)] = "table-column-list";

                    _dictMappers[typeof(RuleSelectionRow_Header)] = "table";
                    _dictMappers[typeof(RuleSelectionRow_All)] = "table-row-ok";
                    _dictMappers[typeof(RuleSelectionRow_Range)] = "table-row-data-storage";
                    _dictMappers[typeof(RuleSelectionRow_Empty)] = "table-row-wireless";
                    _dictMappers[typeof(RuleSelectionRow_FilterSimple)] = "table-row-filter";

                    _dictMappers[typeof(RuleOperationColumn_Add)] = "table-column-add-filled";
                    _dictMappers[typeof(RuleOperationColumn_Update)] = "table-column-update";
                    _dictMappers[typeof(RuleOperationColumn_Copy)] = "table-column-documents";
                    _dictMappers[typeof(RuleOperationColumn_Delete)] = "table-column-remove-filled";
                    _dictMappers[typeof(RuleOperationColumn_Move)] = "table-column-right";
                    _dictMappers[typeof(RuleOperationColumn_Merge)] = "table-column-merge";
                    _dictMappers[typeof(RuleOperationColumn_Split)] = "table-column-split";

                    _dictMappers[typeof(RuleOperationRow_Add)] = "table-row-add-filled";
                    _dictMappers[typeof(RuleOperationRow_Delete)] = "table-row-remove-filled";
                    _dictMappers[typeof(RuleOperationRow_Split)] = "table-row-arrow-up-down";

                    _dictMappers[typeof(RuleOperationCell_TextAdd)] = "text-add-filled";
                    _dictMappers[typeof(RuleOperationCell_TextAddExpression)] = "text-sum";
                    _dictMappers[typeof(RuleOperationCell_TextAddRandom)] = "text-magic-wand";
                    _dictMappers[typeof(RuleOperationCell_TextPad)] = "text-text-box";
                    _dictMappers[typeof(RuleOperationCell_TextRemove)] = "text-eraser";
                    _dictMappers[typeof(RuleOperationCell_TextReplace)] = "replace";
                    _dictMappers[typeof(RuleOperationCell_TextReverse)] = "text-right-to-left";
                    _dictMappers[typeof(RuleOperationCell_TextFormat)] = "text-format-xml";

                    _dictMappers[typeof(RuleOperationCell_SpaceAdd)] = "using-namespace-filled-add-filled";
                    _dictMappers[typeof(RuleOperationCell_SpaceRemove)] = "using-namespace-filled-eraser";

                    _dictMappers[typeof(RuleOperationCell_NumbersAdd)] = "list-numbers-add-filled";
                    _dictMappers[typeof(RuleOperationCell_NumbersRemove)] = "list-numbers-eraser";
                    _dictMappers[typeof(RuleOperationCell_NumbersReplace)] = "list-numbers-update";

                    _dictMappers[typeof(RuleOperationCell_DateTimeAdd)] = "type-date-add-filled";
                    _dictMappers[typeof(RuleOperationCell_DateTimeReplace)] = "type-date-update";

                    _dictMappers[typeof(RuleOperationCell_ChangeCase)] = "character-change-case";
                    _dictMappers[typeof(RuleOperationCell_SplitName)] = "text-arrow-left-right";
                    _dictMappers[typeof(RuleOperationCell_SplitURL)] = "text-link";

                    _dictMappers[typeof(RuleOperationCell_HTMLEncode)] = "file-html";
                    _dictMappers[typeof(RuleOperationCell_HTMLExtract)] = "document-format-html";

                    _dictMappers[typeof(RuleOperationCell_LookupFill)] = "table-cell-find-filled";
                    _dictMappers[typeof(RuleOperationCell_LookupReplace)] = "replace-find";
                }
                return _dictMappers;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ImageSource imageReturn = null;

            string sImage = string.Empty;
            // Null and any non-rule value skip the lookup and fall through to a null result.
            if (value is CleanRule_Base)
            {
                Type rtType = value.GetType();
                // When the type is not in the dictionary, TryGetValue sets sImage to null. The
                // IsNullOrEmpty check below covers that case and an empty name.
                Mappers.TryGetValue(rtType, out sImage);
            }

            if (!string.IsNullOrEmpty(sImage))
            {
                if (SmallIcon)
                {
                    // Example: a RuleSelectionRow_Header rule maps to "table", which becomes
                    // "table-small" here.
                    sImage += "-small";
                }
                else
                {
                    sImage += "-large";
                }
                // Needs Application.Current to be set. WPF's FindResource throws if the key is
                // missing from the reachable resources, and the cast throws if the resource is not
                // an ImageSource.
                imageReturn = (ImageSource)System.Windows.Application.Current.FindResource(sImage);
            }

            // Null tells the binding to show no image.
            return imageReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Icons cannot be turned back into rules, so the converter works one way only.
            throw new NotSupportedException();
        }
    }
}
