/*
 * Holds the Markdown editor settings, which beyond those of ConfigEditorBaseModel are just the
 * maximum cell width. SetFrom and AfterLoad read the width from a ConfigurationMarkdown, and
 * CopyTo and ToConfiguration write it back. Differences marks a width or compression change as
 * affecting only saving, never reloading. The width setter clamps negative input to zero before
 * notifying bound controls.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Interface;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.Text.Extensions;

using WelmeLio.Core.Expression;
using WelmeLio.Core.Expression.Helper;
using DataApp.Shared.WPFGUI.Helper;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    public class ConfigEditorMarkdownModel : ConfigEditorBaseModel
    {
        private int _maxCellWidth;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigEditorMarkdownModel() : base()
        {
            // The field is set directly, so this initial width bypasses the setter's clamp and
            // sends no change notification.
            _maxCellWidth = 100;
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.SetFrom(IConfiguration)"/>
        public override void SetFrom(IConfiguration configuration)
        {
            ConfigurationMarkdown markdownConfig = configuration as ConfigurationMarkdown;
            // The base settings are taken from a configuration of any type; for another type
            // MaxCellWidth keeps its value.
            base.SetFrom(configuration);

            if (markdownConfig != null)
            {
                MaxCellWidth = markdownConfig.MaxCellWidth;
            }
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.AfterLoad(IConfiguration)"/>
        public override void AfterLoad(IConfiguration configurationLoaded)
        {
            // After a load only the width is re-read from the loaded configuration; other settings
            // keep their values.
            if (configurationLoaded is ConfigurationMarkdown markdownConfig)
            {
                MaxCellWidth = markdownConfig.MaxCellWidth;
            }
        }

        /// <inheritdoc cref="IDelimeterDescriptor.SetFrom(IDelimeterDescriptor)"/>
        public void SetFrom(IDelimeterDescriptor delimeterDescriptor)
        {
            // A null descriptor changes nothing; otherwise only FirstRowHeader is taken and the
            // descriptor's delimiter settings are ignored.
            if (delimeterDescriptor == null)
                return;

            FirstRowHeader = delimeterDescriptor.FirstRowHeader;
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.CopyTo(IConfiguration, bool)"/>
        public override IConfiguration CopyTo(IConfiguration configuration, bool reset)
        {
            ConfigurationMarkdown markdownConfig = configuration as ConfigurationMarkdown;
            // The shared settings are copied for any target; the width only when the target is a
            // ConfigurationMarkdown.
            base.CopyTo(configuration, reset);

            if (markdownConfig != null)
            {
                markdownConfig.MaxCellWidth = MaxCellWidth;
            }

            return configuration;
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.ToConfiguration"/>
        public override IConfiguration ToConfiguration()
        {
            // A fresh ConfigurationMarkdown is filled from every setting, with reset passed on as
            // true.
            return CopyTo(new ConfigurationMarkdown(), true);
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.Differences(IConfiguration, out bool, out bool)"/>
        public override void Differences(IConfiguration configuration, out bool loadChange, out bool saveChange)
        {
            ConfigurationMarkdown markdownConfig = configuration as ConfigurationMarkdown;
            // Both flags start from base.Differences and are only raised here; neither check
            // touches loadChange, so these settings never force a reload on their own.
            base.Differences(configuration, out loadChange, out saveChange);

            if (markdownConfig != null)
            {
                if (Compressed != markdownConfig.Compressed)
                    saveChange = true;

                if (MaxCellWidth != markdownConfig.MaxCellWidth)
                    saveChange = true;
            }
        }

        /// <summary>
        /// Get/set maximum cell width in output documents.
        /// Smaller or equal zero: fill at least the available space
        /// </summary>
        public int MaxCellWidth
        {
            get { return _maxCellWidth; }
            set
            {
                // Example: -5 becomes 0 and 0 stays 0, so any value at or below zero is stored as
                // 0, the fill-the-space case of the summary; 250 is kept as 250.
                value = Math.Max(0, value);
                SetAndNotify(ref _maxCellWidth, value);
            }
        }
    }
}
