/*
 * Supplies the icon for a cleaning rule in WPF bindings. The rule's concrete type is looked up in
 * a table of base resource names that is built on first use. A size suffix chosen by SmallIcon is
 * added, and the image is fetched from application resources. Values that are not rules, and rule
 * types without an entry, give null; converting back is not supported.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Converters
{
    [ValueConversion(typeof(CleanRule_Base), typeof(ImageSource))]
    public class DataCleanerToImageConverter : IValueConverter
    {

        #region Variables

        /// <summary>
        /// Cache for the type-to-name table. It stays null until the Mappers getter first runs, and
        /// every later Convert call on this converter instance reuses it.
        /// </summary>
        private Dictionary<Type, string> _dictMappers;

        /// <summary>
        /// Built lazily on first read, not in the constructor, so creating the converter in XAML
        /// costs nothing until a value is converted.
        /// </summary>
        private Dictionary<Type, string> Mappers
        {
            get
            {
                if (_dictMappers == null)
                {
                    // Keys are exact concrete rule types, so a subclass of a listed rule has no
                    // entry and gets no icon. Values are base names without a size: Convert adds
                    // -small or -large, so both variants must exist as application resources.
                    _dictMappers = new Dictionary<Type, string>();

                    _dictMappers[typeof(RuleSelectionColumn_All)] = "table-column-ok";
                    _dictMappers[typeof(RuleSelectionColumn_Range)] = "table-column-data-storage";
                    _dictMappers[typeof(RuleSelectionColumn_List)] = "table-column-list";
                    _dictMappers[typeof(RuleSelectionRow_Header)] = "table";
                    _dictMappers[typeof(RuleSelectionRow_All)] = "table-row-ok";
                    _dictMappers[typeof(RuleSelectionRow_Range)] = "table-row-data-storage";
                    _dictMappers[typeof(RuleSelectionRow_Empty)] = "table-row-wireless";
                    _dictMappers[typeof(RuleSelectionRow_FilterSimple)] = "table-row-filter";

                    // Operation entries follow the selection entries. Every rule type mapped here
                    // has both a small and a large resource.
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

        #endregion

        /// <summary>
        /// Small icons are the default, so a XAML declaration only sets SmallIcon when it wants
        /// large ones.
        /// </summary>
        public DataCleanerToImageConverter()
        {
            this.SmallIcon = true;
        }

        /// <summary>
        /// Read on every Convert call, so changing it affects later conversions but not images
        /// already produced.
        /// </summary>
        public bool SmallIcon { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource imReturn = null;

            string sResourceName = string.Empty;

            // Only instances of CleanRule_Base are looked up. Null or any other object leaves the
            // name empty and the result null.
            if (value is CleanRule_Base)
            {
                Type tValue = value.GetType();
                // TryGetValue sets sResourceName to null when the type is missing, and the
                // IsNullOrEmpty check below treats that as no icon.
                this.Mappers.TryGetValue(tValue, out sResourceName);
            }

            if (!string.IsNullOrEmpty(sResourceName))
            {
                // Worked example: a RuleOperationRow_Add with SmallIcon false maps to
                // table-row-add-filled, and the key becomes table-row-add-filled-large.
                if (this.SmallIcon)
                {
                    sResourceName += "-small";
                }
                else
                {
                    sResourceName += "-large";
                }

                // FindResource throws if the suffixed key is missing, and the cast throws if the
                // key holds something other than an ImageSource.
                imReturn = (ImageSource)Application.Current.FindResource(sResourceName);
            }

            // Null means the rule has no icon.
            return imReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
