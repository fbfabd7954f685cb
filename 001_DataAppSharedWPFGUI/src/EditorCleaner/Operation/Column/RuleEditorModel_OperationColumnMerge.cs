/*
 * Backs the editor for a merge-column rule with one command that edits the rule's new-name
 * template in the token template editor. It builds parameters from a demo column token processor
 * and seeds them with the current template. It then shows the view inline and copies the template
 * back only on a true result.
 */
using System;
using System.ComponentModel;
using System.Linq;

using System.Windows.Input;

using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.Scripting.Token;
using DataApp.Shared.Engine.Scripting.Token.Constant;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters;
using WelmeLio.Core.MVVM.Helper;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    public class RuleEditorModel_OperationColumnMerge : RuleEditorModel_Base<RuleOperationColumn_Merge>
    {
		// Constructors **********************************************
		public RuleEditorModel_OperationColumnMerge(ICleanerContainer documentContainer, RuleOperationColumn_Merge ruleEdit)
			: base(documentContainer, ruleEdit) { }
		
		// Managed Disposal ******************************************
		protected override void DisposeObject() => base.DisposeObject();

		// Commands **************************************************
		public ICommand CommandEditTemplate => _cmdEditTemplate ??
			(_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate));
		RelayCommand _cmdEditTemplate;
		
		// Command Handlers
		void ActionEditTemplate(object objParam)
		{
			// Create Dummy Token Processor
			WelmeLio.Core.Text.Scripting.TokenProcessor tokenProcessor = TokenMacro.CreateDemo(TokenAreaClean.Column);

			// Token Source
			EditorTokenParameters tokenParameters = new EditorTokenParameters(
				tokenProcessor.Resolver,
				FilterField,
				template => tokenProcessor.ResolveStringTokens(template, "#Missing#"),
				"New Column Name");

			// Set field Content
			tokenParameters.FieldTemplate = Rule.NewNameTemplate;

			// Create Template Editor And Show View
			bool? blnResult = ViewManager.ShowViewInline(this, (WindowEditorTokenModel re) =>
			{
				// The edited template comes back through this same tokenParameters object; closing
				// with a false or null result keeps the rule's template as it was.
				re.Parameters = tokenParameters;
			});

			// Set Rule Result
			if (blnResult == true)
				Rule.NewNameTemplate = tokenParameters.FieldTemplate;
		}
		bool CanEditTemplate(object objParam) => true;

		/// <summary>
		/// Rejects any field whose name contains "SystemType". The match is ordinal and
		/// case-sensitive, and a null name would throw.
		/// </summary>
		bool FilterField(string fieldName) => !fieldName.Contains("SystemType");
	}
}
