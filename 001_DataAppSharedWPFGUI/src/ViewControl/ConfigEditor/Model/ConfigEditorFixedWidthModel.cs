/*
 * Edits the settings of a fixed-width text configuration: the row-open and row-close strings, the
 * column separator and a maximum cell width, on top of the settings kept by ConfigEditorBaseModel.
 * Values come in through SetFrom or AfterLoad from a ConfigurationFixedWidth, or through SetFrom
 * from a delimiter descriptor. They go out through CopyTo or ToConfiguration. Differences compares
 * the model with a stored configuration and reports whether the change needs the data reloaded,
 * saved, or both. Each overridden method runs the base class step for the shared settings before
 * handling the fixed-width fields.
 */
using System;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Interface;
using DataApp.Shared.WPFGUI.Helper;
using WelmeLio.Core.Text.Helper;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    public class ConfigEditorFixedWidthModel : ConfigEditorBaseModel
    {
        /// <summary>
        /// Defaults are set in the constructor: both row strings empty, a single space as separator
        /// and 100 as the maximum cell width.
        /// </summary>
        private string _strRowOpen;
        private string _strRowClose;
        private string _strColumnSeparate;
        private int _maxCellWidth;

        /// <summary>
        /// Choice lists for the delimiter editors, built once in the constructor and never
        /// replaced, so bindings to them stay valid.
        /// </summary>
        private readonly ListEntryCollection<string> _listDelimetersOpen;
        private readonly ListEntryCollection<string> _listDelimetersClose;
        private readonly ListEntryCollection<string> _listDelimetersSeperate;

        #region Construction....

        public ConfigEditorFixedWidthModel()
        {
            _strRowOpen = string.Empty;
            _strRowClose = string.Empty;
            _strColumnSeparate = " ";
            _maxCellWidth = 100;

            _listDelimetersOpen = new ListEntryCollection<string>(DropDownLists.GetRowOpen);
            _listDelimetersClose = new ListEntryCollection<string>(DropDownLists.GetRowClose);
            _listDelimetersSeperate = new ListEntryCollection<string>(DropDownLists.GetRowSeperate);
        }

        #endregion

        #region Functions.....

        public override void SetFrom(IConfiguration configuration)
        {
            // The cast happens before the base call; base settings are taken from any
            // configuration type, and the fixed-width fields change only when it is a
            // ConfigurationFixedWidth.
            ConfigurationFixedWidth configurationFixedWidth = configuration as ConfigurationFixedWidth;
            base.SetFrom(configuration);
            if (configurationFixedWidth != null)
            {
                RowOpen = configurationFixedWidth.RowOpen;
                RowClose = configurationFixedWidth.RowClose;
                ColumnSeparate = configurationFixedWidth.ColumnSeparate;
                MaxCellWidth = configurationFixedWidth.MaxCellWidth;
            }
        }

        /// <summary>
        /// Unlike SetFrom, no base step runs here; only the four fixed-width fields are refreshed
        /// from the loaded configuration, and a different configuration type leaves the model
        /// unchanged.
        /// </summary>
        public override void AfterLoad(IConfiguration configurationLoaded)
        {
            ConfigurationFixedWidth configurationFixedWidth = configurationLoaded as ConfigurationFixedWidth;
            if (configurationFixedWidth != null)
            {
                RowOpen = configurationFixedWidth.RowOpen;
                RowClose = configurationFixedWidth.RowClose;
                ColumnSeparate = configurationFixedWidth.ColumnSeparate;
                MaxCellWidth = configurationFixedWidth.MaxCellWidth;
            }
        }

        /// <summary>
        /// Maps the descriptor's field delimiters onto the row and column settings and copies its
        /// header flag to the inherited FirstRowHeader. MaxCellWidth keeps its current value, and a
        /// null descriptor changes nothing.
        /// </summary>
        public void SetFrom(IDelimeterDescriptor delimeterDescriptor)
        {
            if (delimeterDescriptor == null)
                return;

            RowOpen = delimeterDescriptor.FieldOpen;
            RowClose = delimeterDescriptor.FieldClose;
            ColumnSeparate = delimeterDescriptor.FieldSeparate;
            FirstRowHeader = delimeterDescriptor.FirstRowHeader;
        }

        /// <summary>
        /// Writes the base settings, then the fixed-width fields if the target is a
        /// ConfigurationFixedWidth. It returns the same instance it was given, so ToConfiguration
        /// can hand back the filled object directly.
        /// </summary>
        public override IConfiguration CopyTo(IConfiguration configuration, bool reset)
        {
            ConfigurationFixedWidth configurationFixedWidth = configuration as ConfigurationFixedWidth;

            base.CopyTo(configuration, reset);
            if (configurationFixedWidth != null)
            {
                configurationFixedWidth.RowOpen = RowOpen;
                configurationFixedWidth.RowClose = RowClose;
                configurationFixedWidth.ColumnSeparate = ColumnSeparate;
                configurationFixedWidth.MaxCellWidth = MaxCellWidth;
            }

            return configuration;
        }

        public override IConfiguration ToConfiguration()
        {
            // A fresh ConfigurationFixedWidth is filled with reset set to true, so the result
            // holds only the model's values.
            return CopyTo(new ConfigurationFixedWidth(), true);
        }

        public override void Differences(IConfiguration configuration, out bool loadChange, out bool saveChange)
        {
            ConfigurationFixedWidth configurationFixedWidth = configuration as ConfigurationFixedWidth;

            // The base result is kept: the checks below only raise the flags and never lower them.
            base.Differences(configuration, out loadChange, out saveChange);
            if (configurationFixedWidth != null)
            {
                // A different Compressed value needs a save but no reload.
                if (Compressed != configurationFixedWidth.Compressed)
                    saveChange = true;

                // Data impact....
                if (RowOpen != configurationFixedWidth.RowOpen ||
                    RowClose != configurationFixedWidth.RowClose ||
                    ColumnSeparate != configurationFixedWidth.ColumnSeparate)
                    loadChange = saveChange = true;

                // Settings impact....
                if (MaxCellWidth != configurationFixedWidth.MaxCellWidth)
                    saveChange = true;
            }
        }

        #endregion

        #region Properties.....

        public string RowOpen
        {
            get { return _strRowOpen; }
            set { this.SetAndNotify(ref _strRowOpen, value); }
        }

        public string RowClose
        {
            get { return _strRowClose; }
            set { this.SetAndNotify(ref _strRowClose, value); }
        }

        public string ColumnSeparate
        {
            get { return _strColumnSeparate; }
            set { this.SetAndNotify(ref _strColumnSeparate, value); }
        }

        /// <summary>
        /// Negative widths are clamped, so setting -5 stores 0; zero itself is accepted.
        /// </summary>
        public int MaxCellWidth
        {
            get { return _maxCellWidth; }
            set
            {
                value = Math.Max(0, value);
                this.SetAndNotify(ref _maxCellWidth, value);
            }
        }

        public ListEntryCollection<string> DelimetersOpen
        {
            get { return _listDelimetersOpen; }
        }

        public ListEntryCollection<string> DelimetersClose
        {
            get { return _listDelimetersClose; }
        }

        public ListEntryCollection<string> DelimetersSeparate
        {
            get { return _listDelimetersSeperate; }
        }

        #endregion
    }
}
