/*
 * Backs the editor for a move-column rule, adding only a display list of the move types to what
 * the base class provides.
 */
using System;
using System.Collections.Generic;

using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Helper;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    /// <summary>
    /// MoveTypes calls GetDisplayList on every read, so this model caches no list.
    /// </summary>
    public class RuleEditorModel_OperationColumnMove : RuleEditorModel_Base<RuleOperationColumn_Move>
    {
		// Constructors **********************************************
		public RuleEditorModel_OperationColumnMove(ICleanerContainer documentContainer, RuleOperationColumn_Move ruleEdit)
			: base(documentContainer, ruleEdit) { }

		// Managed Disposal ******************************************
		protected override void DisposeObject() => base.DisposeObject();
		
		// View Models
		public IEnumerable<ListEntry<RuleOperationColumn_Move.MoveColumnType>> MoveTypes => Enum<RuleOperationColumn_Move.MoveColumnType>.GetDisplayList();
	}
}
