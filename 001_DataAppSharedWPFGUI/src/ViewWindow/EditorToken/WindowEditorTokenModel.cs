/*
 * View model for a single-line template editor built on an AvalonEdit TextDocument. Assigning
 * Parameters loads the available token names into TemplateFields, puts the field's template into
 * the document and updates the title. Every document change recomputes TemplatePreview through
 * Parameters.ResolveTokens. Inserted line breaks are removed in a later dispatcher pass.
 * CommandAddField inserts "{name}" at ValueSelStart and moves ValueSelStart past it, and
 * Closing("update") copies the document text back into Parameters.FieldTemplate.
 */
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters;
using ICSharpCode.AvalonEdit.Document;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Scripting.Interfaces;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DataApp.Shared.WPFGUI.ViewWindow.EditorToken
{
    /// <summary>
    /// A very miniture MVVM text editor
    /// </summary>
    public class WindowEditorTokenModel : BaseWindowViewModel
    {
        /// <summary>
        /// Starts with the default title, which UpdateTitle also uses when no field name is known.
        /// </summary>
        string _strInstanceTitle = "Update Field Template";
        /// <summary>
        /// One document instance lives as long as the model, so a binding to TemplateDocument stays
        /// valid. A new Parameters value only replaces its text.
        /// </summary>
        readonly TextDocument _templateDocument = new TextDocument();


        readonly BoundCollection<string> _viewTemplateFields;
        EditorTokenParameters _tokenParameters;
        string _templatePreview;
        /// <summary>
        /// Read by ActionAddField as the insertion point. ValueSelLength is stored but not used by
        /// the code here.
        /// </summary>
        int _inValueSelStart;
        int _inValueSelLength;

        RelayCommand _relayCmdAddField;

        public WindowEditorTokenModel()
        {
            _viewTemplateFields = new BoundCollection<string>();
            // Both subscriptions are removed again in DisposeObject.
            _templateDocument.Changing += _templateDocument_Changing;
            _templateDocument.Changed += _templateDocument_Changed;

            EnvironmentHelper.InDesignMode();

            UpdateTitle();
        }

        protected override void DisposeObject()
        {
            _templateDocument.Changed -= _templateDocument_Changed;
            _templateDocument.Changing -= _templateDocument_Changing;
            base.DisposeObject();
        }

        #region Properties
        public string InstanceTitle
        {
            get { return _strInstanceTitle; }
            set
            {
                SetAndNotify(ref _strInstanceTitle, value, nameof(InstanceTitle));
            }
        }

        public EditorTokenParameters Parameters
        {
            get { return _tokenParameters; }
            set
            {
                // EditorTokenParameters has no Equals override, so this compares references.
                // Assigning the same instance again neither reloads the template nor discards
                // edits.
                if (!Equals(_tokenParameters, value))
                {
                    // Assigned before the document text is set, so the Changing and Changed
                    // handlers raised by that set already see the new parameters.
                    _tokenParameters = value;

                    if (_tokenParameters != null)
                    {
                        _viewTemplateFields.Load(_tokenParameters.ListTokenFields());
                        // Setting Text raises the document events, which recompute the preview and
                        // queue newline removal if the stored template contains line breaks.
                        _templateDocument.Text = _tokenParameters.FieldTemplate;
                    }
                    else
                    {
                        _viewTemplateFields.Clear();
                        // With no parameters, the Changing handler returns early and UpdatePreview
                        // sets TemplatePreview to null.
                        _templateDocument.Text = string.Empty;
                    }
                    UpdateTitle();
                }
            }
        }

        public BoundCollection<string> TemplateFields
        {
            get { return _viewTemplateFields; }
        }

        public TextDocument TemplateDocument
        {
            get { return _templateDocument; }
        }

        public string TemplatePreview
        {
            get { return _templatePreview; }
            set
            {
                SetAndNotify(ref _templatePreview, value, nameof(TemplatePreview));
            }
        }

        public int ValueSelStart
        {
            get { return _inValueSelStart; }
            set
            {
                SetAndNotify(ref _inValueSelStart, value, nameof(ValueSelStart));
            }
        }

        public int ValueSelLength
        {
            get { return _inValueSelLength; }
            set
            {
                SetAndNotify(ref _inValueSelLength, value, nameof(ValueSelLength));
            }
        }
        #endregion


        /// <summary>
        /// Only the exact, case-sensitive string "update" writes the text back and returns true.
        /// Any other value, including null or a non-string, returns false and leaves FieldTemplate
        /// as it was.
        /// </summary>
        public bool Closing(object objParam)
        {
            if (objParam as string == "update")
            {
                if (_tokenParameters != null)
                {
                    _tokenParameters.FieldTemplate = _templateDocument.Text;
                }

                return true;
            }

            return false;
        }

        public bool ConfirmClose()
        {
            return true;
        }

        #region Command
        public RelayCommand CommandAddField
        {
            // Created once on first read.
            get { return _relayCmdAddField ?? (_relayCmdAddField = new RelayCommand(ActionAddField, CanAddField)); }
        }

        /// <summary>
        /// For example, with text "Hello " (length 6), a ValueSelStart of 10 and parameter "Name":
        /// the insert position is min(10, 6) = 6. "{Name}" is inserted, giving "Hello {Name}"
        /// (length 12), and ValueSelStart becomes min(12, 12) = 12. A null or whitespace parameter
        /// does nothing. Selected text is not replaced.
        /// </summary>
        void ActionAddField(object objParam)
        {
            string strToken = objParam as string;
            if (!string.IsNullOrWhiteSpace(strToken))
            {
                strToken = "{" + strToken + "}";
                var intInsertAt = Math.Min(_inValueSelStart, _templateDocument.Text.Length);
                _templateDocument.Insert(intInsertAt, strToken);
                var intSelStart = intInsertAt + strToken.Length;
                this.ValueSelStart = Math.Min(_templateDocument.Text.Length, intSelStart);
            }
        }

        bool CanAddField(object obj)
        {
            return true;
        }


        #endregion

        #region Helper
        /// <summary>
        /// Changing fires before the edit is applied, so the newline cleanup is queued on the
        /// dispatcher and runs after the edit is in the document. Edits without inserted text, and
        /// edits made while no parameters are set, are ignored.
        /// </summary>
        void _templateDocument_Changing(object sender, DocumentChangeEventArgs e)
        {
            if (_tokenParameters == null)
            {
                return;
            }

            if (e.InsertionLength == 0)
            {
                return;
            }

            //Remove newlines from this.
            if (e.InsertedText.Text.IndexOfAny(new[] { '\r', '\n' }) != -1)
            {
                Action removeNewlines = () =>
                {
                    // Removes every run of CR and LF from the whole text, so "A\r\nB" becomes
                    // "AB". This set raises Changing again, but the text it inserts has no line
                    // breaks, so nothing further is queued.
                    _templateDocument.Text = Regex.Replace(_templateDocument.Text, @"[\r\n]+", string.Empty);
                };
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Input, removeNewlines);
            }
        }

        /// <summary>
        /// Runs after every change, including the queued newline removal, so the preview matches
        /// the final text.
        /// </summary>
        void _templateDocument_Changed(object sender, DocumentChangeEventArgs e)
        {
            UpdatePreview();
        }

        /// <summary>
        /// For example, FieldName "Subject" gives "Update Subject Template". Null parameters, or a
        /// null or whitespace name, give the default title.
        /// </summary>
        void UpdateTitle()
        {
            if (string.IsNullOrWhiteSpace(_tokenParameters?.FieldName))
            {
                InstanceTitle = "Update Field Template";
            }
            else
            {
                InstanceTitle = $"Update {_tokenParameters?.FieldName} Template";
            }
        }

        /// <summary>
        /// Null parameters give a null preview.
        /// </summary>
        void UpdatePreview()
        {
            TemplatePreview = _tokenParameters?.ResolveTokens(_templateDocument.Text);
        }



        #endregion




    }
}
