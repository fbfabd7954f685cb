/*
 * Holds the CSV settings that the configuration editor binds to, on top of the settings kept by
 * ConfigEditorBaseModel. SetFrom and AfterLoad read a ConfigurationCSV into the properties, and
 * CopyTo and ToConfiguration write them back. Differences compares the properties with a
 * configuration to tell whether data must be reloaded or only saved differently. Delimiters are
 * held as strings: DelimeterSet.EncodeChar converts them on the way in and DecodeChar on the way
 * out. Every property setter goes through SetAndNotify so bound controls see changes, and the
 * drop-down choice lists are built once in the constructor.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Interface;
using System;
using System.Collections.Generic;

using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.Text.Extensions;

using DataApp.Shared.WPFGUI.Helper;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    /// <summary>
    /// Model to store CSV configuration for a loaded list
    /// </summary>
    public class ConfigEditorCSVModel : ConfigEditorBaseModel, IDelimeterDescriptor
    {
        /// <summary>
        /// The header text is tied to the flag through UpdateEncodingHeader, which fills it only
        /// while the flag is on and a text encoding is chosen.
        /// </summary>
        private bool _useEncodingHeader;
        private string _encodingHeader;

        /// <summary>
        /// Delimiters in the editor's string form; CopyTo decodes them into the configuration's
        /// Delimeters and Differences compares them after encoding the configuration side.
        /// </summary>
        private string _strFieldOpen;
        private string _strFieldClose;
        private string _strFieldSeparate;
        private string _strEscapeCharacter;

        private LineBreak.Format _cellSeperator;
        private int _linesToSkip;
        private bool _keepSkippedLines;

        /// <summary>
        /// The configuration stores only a bool, so any mode other than Always is saved as false
        /// and comes back as AllowBestCase.
        /// </summary>
        private CSVQuoteMode _alwaysSurround = CSVQuoteMode.AllowBestCase;

        /// <summary>
        /// Readonly and built once, so bindings to these choice lists keep the same instance for
        /// the model's lifetime.
        /// </summary>
        private readonly ListEntryCollection<CSVQuoteMode> _listQuoteModes;
        private readonly ListEntryCollection<string> _listDelimetersOpen;
        private readonly ListEntryCollection<string> _listDelimetersClose;
        private readonly ListEntryCollection<string> _listDelimetersSeperate;
        private readonly ListEntryCollection<string> _listDelimetersEscape;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigEditorCSVModel() : base()
        {
            // The defaults come from a fresh CSV delimiter set, the same source Reset uses, so a
            // new model and a reset model hold equal values; fields are set directly here, without
            // change notification.
            DelimeterSet delimeterDescriptor = DelimeterSet.CreateCSV();

            _useEncodingHeader = false;
            _encodingHeader = null;

            _strFieldOpen = delimeterDescriptor.FieldOpenString;
            _strFieldClose = delimeterDescriptor.FieldCloseString;
            _strFieldSeparate = delimeterDescriptor.FieldSeparateString;
            _strEscapeCharacter = delimeterDescriptor.EscapeCharacterString;

            _cellSeperator = LineBreak.Format.CRLF;
            _linesToSkip = 0;
            _keepSkippedLines = false;

            _alwaysSurround = CSVQuoteMode.AllowBestCase;

            _listQuoteModes = new ListEntryCollection<CSVQuoteMode>(DropDownLists.GetQuoteModes);
            _listDelimetersOpen = new ListEntryCollection<string>(DropDownLists.GetDelimetersOpen);
            _listDelimetersClose = new ListEntryCollection<string>(DropDownLists.GetDelimetersClose);
            _listDelimetersSeperate = new ListEntryCollection<string>(DropDownLists.GetDelimetersSeperate);
            _listDelimetersEscape = new ListEntryCollection<string>(DropDownLists.GetDelimetersEscape);
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.SetFrom(IConfiguration)"/>
        public override void SetFrom(IConfiguration configuration)
        {
            ConfigurationCSV csvConfig = configuration as ConfigurationCSV;
            // The base settings are taken from a configuration of any type; the CSV fields below
            // change only for a CSV configuration.
            base.SetFrom(configuration);

            if (csvConfig != null)
            {
                // UseEncodingHeader is set first: if the flag changes, its setter recomputes the
                // header, and the next line then overwrites that with the header text stored in
                // the configuration.
                UseEncodingHeader = csvConfig.UseEncodingHeader;
                EncodingHeader = csvConfig.EncodingHeader;

                // Each delimiter is converted into the editor's string form; CopyTo reverses this
                // with DecodeChar, so a round trip keeps the value only while the two stay
                // inverse.
                FieldOpen = DelimeterSet.EncodeChar(csvConfig.Delimeters.FieldOpen);
                FieldClose = DelimeterSet.EncodeChar(csvConfig.Delimeters.FieldClose);
                FieldSeparate = DelimeterSet.EncodeChar(csvConfig.Delimeters.FieldSeparate);
                EscapeCharacter = DelimeterSet.EncodeChar(csvConfig.Delimeters.EscapeCharacter);

                CellSeperator = csvConfig.CellSeperator;
                LinesToSkip = csvConfig.LinesToSkip;
                KeepSkippedLines = csvConfig.KeepSkippedLines;

                // A configuration with AlwaysSurround true gives CSVQuoteMode.Always; false gives
                // AllowBestCase, whatever mode was selected before.
                AlwaysSurround = csvConfig.AlwaysSurround ? CSVQuoteMode.Always : CSVQuoteMode.AllowBestCase;
            }
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.Reset"/>
        public override void Reset()
        {
            DelimeterSet delimeterDescriptor = DelimeterSet.CreateCSV();

            // Unlike the constructor, Reset goes through the property setters, so bound controls
            // are notified of every restored value.
            base.Reset();

            // Turning the flag off recomputes the header when the value changes; the next line
            // clears it in any case.
            UseEncodingHeader = false;
            EncodingHeader = null;

            FieldOpen = delimeterDescriptor.FieldOpenString;
            FieldClose = delimeterDescriptor.FieldCloseString;
            FieldSeparate = delimeterDescriptor.FieldSeparateString;
            EscapeCharacter = delimeterDescriptor.EscapeCharacterString;

            CellSeperator = LineBreak.Format.CRLF;
            LinesToSkip = 0;
            KeepSkippedLines = false;

            AlwaysSurround = CSVQuoteMode.AllowBestCase;
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.AfterLoad(IConfiguration)"/>
        public override void AfterLoad(IConfiguration configurationLoaded)
        {
            // After a load only the four delimiters are re-read from the loaded configuration; the
            // other CSV settings keep their current values.
            if (configurationLoaded is ConfigurationCSV csvConfig)
            {
                FieldOpen = DelimeterSet.EncodeChar(csvConfig.Delimeters.FieldOpen);
                FieldClose = DelimeterSet.EncodeChar(csvConfig.Delimeters.FieldClose);
                FieldSeparate = DelimeterSet.EncodeChar(csvConfig.Delimeters.FieldSeparate);
                EscapeCharacter = DelimeterSet.EncodeChar(csvConfig.Delimeters.EscapeCharacter);
            }
        }

        /// <inheritdoc cref="IDelimeterDescriptor.SetFrom(IDelimeterDescriptor)"/>
        public void SetFrom(IDelimeterDescriptor delimeterDescriptor)
        {
            // A null descriptor leaves every setting unchanged.
            if (delimeterDescriptor == null)
                return;

            // The descriptor's strings are taken as they are, without EncodeChar, so they must
            // already be in the editor's string form; FirstRowHeader from the base model is copied
            // as well.
            FieldOpen = delimeterDescriptor.FieldOpen;
            FieldClose = delimeterDescriptor.FieldClose;
            FieldSeparate = delimeterDescriptor.FieldSeparate;
            EscapeCharacter = delimeterDescriptor.EscapeCharacter;
            AlwaysSurround = delimeterDescriptor.AlwaysSurround ? CSVQuoteMode.Always : CSVQuoteMode.AllowBestCase;
            FirstRowHeader = delimeterDescriptor.FirstRowHeader;
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.CopyTo(IConfiguration, bool)"/>
        public override IConfiguration CopyTo(IConfiguration configuration, bool reset)
        {
            // The cast happens before base.CopyTo writes the shared settings; for a target of
            // another type only those are copied and the same object is returned.
            ConfigurationCSV csvConfig = configuration as ConfigurationCSV;
            base.CopyTo(configuration, reset);

            if (csvConfig != null)
            {
                csvConfig.UseEncodingHeader = UseEncodingHeader;
                csvConfig.EncodingHeader = EncodingHeader;

                csvConfig.Delimeters.FieldOpen = DelimeterSet.DecodeChar(FieldOpen);
                csvConfig.Delimeters.FieldClose = DelimeterSet.DecodeChar(FieldClose);
                csvConfig.Delimeters.FieldSeparate = DelimeterSet.DecodeChar(FieldSeparate);
                csvConfig.Delimeters.EscapeCharacter = DelimeterSet.DecodeChar(EscapeCharacter);

                // The profile is rebuilt from the delimiters just written when reset is requested
                // or none exists yet; otherwise the existing profile is kept even if the
                // delimiters changed.
                if (reset || csvConfig.DelimetersProfile == null)
                    csvConfig.DelimetersProfile = new DelimeterSet(csvConfig.Delimeters);

                csvConfig.CellSeperator = CellSeperator;
                csvConfig.LinesToSkip = LinesToSkip;
                csvConfig.KeepSkippedLines = KeepSkippedLines;

                // Only Always maps to true; every other mode is stored as false.
                csvConfig.AlwaysSurround = AlwaysSurround == CSVQuoteMode.Always;
            }

            return configuration;
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.ToConfiguration"/>
        public override IConfiguration ToConfiguration()
        {
            // Passing reset as true means the new configuration's DelimetersProfile always mirrors
            // the current delimiters.
            return CopyTo(new ConfigurationCSV(), true);
        }

        /// <inheritdoc cref="ConfigEditorBaseModel.Differences(IConfiguration, out bool, out bool)"/>
        public override void Differences(IConfiguration configuration, out bool loadChange, out bool saveChange)
        {
            ConfigurationCSV csvConfig = configuration as ConfigurationCSV;
            // base.Differences sets both out values first; the checks below only raise them to
            // true and never clear them.
            base.Differences(configuration, out loadChange, out saveChange);

            if (csvConfig != null)
            {
                if(Compressed != csvConfig.Compressed)
                    saveChange = true;

                // The configuration's delimiters are encoded before comparing, so both sides are
                // in the editor's string form; a changed delimiter affects both reading and
                // writing, so both flags are raised.
                if (FieldOpen != DelimeterSet.EncodeChar(csvConfig.Delimeters.FieldOpen) || FieldClose != DelimeterSet.EncodeChar(csvConfig.Delimeters.FieldClose) ||
                    FieldSeparate != DelimeterSet.EncodeChar(csvConfig.Delimeters.FieldSeparate) ||
                    EscapeCharacter != DelimeterSet.EncodeChar(csvConfig.Delimeters.EscapeCharacter))
                {
                    loadChange = true;
                    saveChange = true;
                }

                // The encoding header only affects written output, so it raises saveChange alone.
                if (UseEncodingHeader != csvConfig.UseEncodingHeader || EncodingHeader != csvConfig.EncodingHeader)
                    saveChange = true;

                if (CellSeperator != csvConfig.CellSeperator)
                    saveChange = true;

                // By changing the LinesToSkip or the KeepSkippedLines property, the load behaviour is changed.
                // If the value changes, it is necessary to reload data
                if (LinesToSkip != csvConfig.LinesToSkip || KeepSkippedLines != csvConfig.KeepSkippedLines)
                    loadChange = true;

                // Compared as a bool, so switching between two modes that are both not Always
                // reports no change.
                if ((AlwaysSurround == CSVQuoteMode.Always) != csvConfig.AlwaysSurround)
                    saveChange = true;
            }
        }

        //----------------------------------------------------------------
        //  CSV specific properties
        //----------------------------------------------------------------
        public bool UseEncodingHeader
        {
            get { return _useEncodingHeader; }
            set
            {
                // The header is recomputed only when SetAndNotify reports a change, so setting the
                // same flag again leaves a header taken from a configuration untouched.
                if (SetAndNotify(ref _useEncodingHeader, value))
                    UpdateEncodingHeader();
            }
        }

        public string EncodingHeader
        {
            get { return _encodingHeader; }
            // Only this class sets the header, either from a configuration or through
            // UpdateEncodingHeader.
            private set { SetAndNotify(ref _encodingHeader, value); }
        }

        public string FieldOpen
        {
            get { return _strFieldOpen; }
            set { SetAndNotify(ref _strFieldOpen, value); }
        }

        /// <inheritdoc cref="IDelimeterDescriptor.FieldClose"/>
        public string FieldClose
        {
            get { return _strFieldClose; }
            set { SetAndNotify(ref _strFieldClose, value); }
        }

        /// <inheritdoc cref="IDelimeterDescriptor.FieldSeparate"/>
        public string FieldSeparate
        {
            get { return _strFieldSeparate; }
            set { SetAndNotify(ref _strFieldSeparate, value); }
        }

        /// <inheritdoc cref="IDelimeterDescriptor.EscapeCharacter"/>
        public string EscapeCharacter
        {
            get { return _strEscapeCharacter; }
            set { SetAndNotify(ref _strEscapeCharacter, value); }
        }

        public LineBreak.Format CellSeperator
        {
            get { return _cellSeperator; }
            set { SetAndNotify(ref _cellSeperator, value); }
        }

        public int LinesToSkip
        {
            get { return _linesToSkip; }
            set { SetAndNotify(ref _linesToSkip, value); }

        }

        public bool KeepSkippedLines
        {
            get { return _keepSkippedLines; }
            set { SetAndNotify(ref _keepSkippedLines, value); }
        }

        public CSVQuoteMode AlwaysSurround
        {
            get { return _alwaysSurround; }
            set { SetAndNotify(ref _alwaysSurround, value); }
        }

        /// <summary>
        /// The engine's CSV settings keep only whether every cell is surrounded; the other quote
        /// modes write cells surrounded as needed.
        /// </summary>
        bool IDelimeterDescriptor.AlwaysSurround
        {
            // True only for Always; setting false always gives AllowBestCase, so any other mode is
            // lost on a round trip through the interface.
            get { return _alwaysSurround == CSVQuoteMode.Always; }
            set { AlwaysSurround = value ? CSVQuoteMode.Always : CSVQuoteMode.AllowBestCase; }
        }

        public ListEntryCollection<CSVQuoteMode> QuoteModes
        {
            get { return _listQuoteModes; }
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

        public ListEntryCollection<string> DelimetersEscape
        {
            get { return _listDelimetersEscape; }
        }

        protected override void UpdateEncodingHeader()
        {
            // TextEncoding is nullable, so the header is looked up only when the flag is on and an
            // encoding is set; in every other case it is cleared. This also runs when the base
            // model calls the override.
            if (_useEncodingHeader && TextEncoding != null)
            {
                EncodingHeader = WelmeLio.Core.Text.TextFile.TextFileEncoding.GetEncodingHeader(TextEncoding.Value);
            }
            else
                EncodingHeader = null;
        }
    }
}
