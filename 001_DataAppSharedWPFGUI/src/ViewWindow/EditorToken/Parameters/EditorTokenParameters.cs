/*
 * Holds what the token template editor needs for one field: the field name, the editable template
 * text, a resolver that lists the available token names, an optional filter for those names, and a
 * function that turns a template into preview text. WindowEditorTokenModel reads ListTokenFields
 * and FieldTemplate when this object is assigned to it. It writes FieldTemplate back when the
 * editor closes with "update".
 */
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Scripting.Interfaces;
using System;
using System.Collections.Generic;

namespace DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters
{
    public class EditorTokenParameters
    {
        readonly ITokenResolver _tokenResolver;
        readonly Predicate<string> _tokenFilter;
        readonly Func<string, string> _funcPreview;
        /// <summary>
        /// This is the only mutable state. The editor overwrites it with the edited text on an
        /// "update" close.
        /// </summary>
        string _fieldTemplate;
        readonly string _fieldName;


        /// <summary>
        /// Passes a null filter.
        /// </summary>
        public EditorTokenParameters(ITokenResolver tokenResolver, Func<string, string> funcPreview, string fieldName)
            : this(tokenResolver, null, funcPreview, fieldName)
        {
        }

        /// <summary>
        /// tokenFilter may be null; it is handed to ListTokenNames unchanged. tokenResolver and
        /// funcPreview are not checked, and a null one fails on first use.
        /// </summary>
        public EditorTokenParameters(ITokenResolver tokenResolver, Predicate<string> tokenFilter, Func<string, string> funcPreview, string fieldName)
        {
            _tokenResolver = tokenResolver;
            _tokenFilter = tokenFilter;
            _funcPreview = funcPreview;
            _fieldName = fieldName;
        }

        public string FieldName
        {
            get { return _fieldName; }
        }


        public string FieldTemplate
        {
            get { return _fieldTemplate; }
            set
            {
                _fieldTemplate = value;
            }
        }

        /// <summary>
        /// The resolver decides how a null filter is treated.
        /// </summary>
        public IEnumerable<string> ListTokenFields()
        {
            return _tokenResolver.ListTokenNames(_tokenFilter);
        }

        /// <summary>
        /// Only the supplied preview function is used here, not the resolver, so the preview is
        /// whatever that function returns for the template.
        /// </summary>
        public string ResolveTokens(string tempateValue)
        {
            return _funcPreview(tempateValue);
        }
    }
}
