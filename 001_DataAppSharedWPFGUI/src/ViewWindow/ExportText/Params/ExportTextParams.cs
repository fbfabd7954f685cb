/*
 * Carries the inputs and outputs of the export window. The caller sets culture, columns, scope,
 * target and a source callback before handing it over; the window reads them when assigned and, on
 * a completed export, writes scope, target, path and configuration back here.
 */
using System;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.WPFGUI.ViewWindow.ExportText.Params
{
    public class ExportTextParams
    {
        private string _cultureCode;
        private IColumnCollection _sourceColumns;
        
        private WindowExportTextModel.ExportScope _documentScope;

        /// <summary>
        /// Defaults to Clipboard; set to null to let the window keep the target it restored from
        /// its saved settings.
        /// </summary>
        private WindowExportTextModel.ExportTarget? _exportTarget = WindowExportTextModel.ExportTarget.Clipboard;
        private string _strTargetPath = string.Empty;

        private Engine.ExchangeEdit.Interface.IConfiguration _configuration;

        /// <summary>
        /// The bool argument asks for the whole document when true, or the selection when false.
        /// </summary>
        private Func<bool, IReportSource> _funcGetSource;

        public ExportTextParams()
        {
        }

        public string CultureCode
        {
            get { return _cultureCode; }
            set { _cultureCode = value; }
        }

        public IColumnCollection SourceColumns
        {
            get { return _sourceColumns; }
            set { _sourceColumns = value; }
        }

        public WindowExportTextModel.ExportScope DocumentScope
        {
            get { return _documentScope; }
            set { _documentScope = value; }
        }

        public WindowExportTextModel.ExportTarget? ExportTarget
        {
            get
            {
                return _exportTarget;
            }
            set
            {
                _exportTarget = value;
            }
        }
        
        public string TargetPath
        {
            get { return _strTargetPath; }
            set { _strTargetPath = value; }
        }

        public Engine.ExchangeEdit.Interface.IConfiguration Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        public Func<bool, IReportSource> SourceCallback
        {
            get
            {
                return _funcGetSource;
            }
            set
            {
                _funcGetSource = value;
            }
        }
        
        /// <summary>
        /// Returns null when no callback was supplied, in which case the window starts no preview.
        /// </summary>
        public IReportSource GetSource(bool wholeDocument)
        {
            if (_funcGetSource == null)
            {
                return null;
            }

            return _funcGetSource(wholeDocument);
        }
    }
}
