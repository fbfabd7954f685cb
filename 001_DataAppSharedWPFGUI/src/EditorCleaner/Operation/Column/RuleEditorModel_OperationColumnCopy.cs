/*
 * Backs the editor for a copy-column rule. It offers display lists for the position and fill
 * choices and a command that opens the token template editor on the rule's new-name template.
 * Parameters come from a demo token processor for the column area. The rule is updated only when
 * the editor returns true.
 */
using System;
using System.Collections.Generic;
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
using WelmeLio.Core.Text.Helper;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    public class RuleEditorModel_OperationColumnCopy : RuleEditorModel_Base<RuleOperationColumn_Copy>
    {
		// Constructors **********************************************
		public RuleEditorModel_OperationColumnCopy(ICleanerContainer documentContainer, RuleOperationColumn_Copy ruleEdit)
			: base(documentContainer, ruleEdit) { }

		// Managed Disposal ******************************************
		protected override void DisposeObject() => base.DisposeObject();

		// View Models
		public IEnumerable<ListEntry<RuleOperationColumn_Copy.AddPosition>> AddPositions => Enum<RuleOperationColumn_Copy.AddPosition>.GetDisplayList();
		/// <summary>
		/// Like AddPositions, this calls GetDisplayList again on every read.
		/// </summary>
		public IEnumerable<ListEntry<RuleOperationColumn_Copy.AddFill>> AddFills => Enum<RuleOperationColumn_Copy.AddFill>.GetDisplayList();
		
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
				// The editor model gets the same parameters object, already seeded with the
				// current template, that is read back afterwards. A false or null result leaves
				// NewNameTemplate unchanged.
				re.Parameters = tokenParameters;
			});

			// Set Rule Result
			if (blnResult == true)
				Rule.NewNameTemplate = tokenParameters.FieldTemplate;
		}
		/// <summary>
		/// Always enabled. The filter below rejects any field name containing "SystemType", using
		/// an ordinal, case-sensitive match.
		/// </summary>
		bool CanEditTemplate(object objParam) => true;

		// Utilities
		bool FilterField(string fieldName) => !fieldName.Contains("SystemType");
	}
}
