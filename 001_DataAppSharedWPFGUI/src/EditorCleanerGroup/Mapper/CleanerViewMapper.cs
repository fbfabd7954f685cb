/*
 * Creates the editor view model for one cleaning rule or for an array of rules. Two static
 * mappers, filled once in the static constructor, hold the pairings. The first pairs each concrete
 * rule type with its editor model; the second pairs an array of each rule base type with a model
 * that edits several rules together. A single rule uses the first mapper and an array uses the
 * second. In both cases a null container is replaced with the shared empty one before the mapper
 * is called.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row;
using DataApp.Shared.WPFGUI.EditorCleaner.Selection.Column;
using DataApp.Shared.WPFGUI.EditorCleaner.Selection.Row;
using WelmeLio.Core.MVVM.Mapper;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper
{
    public static class CleanerViewMapper
    {
        /// <summary>
        /// Single-rule table: one entry per concrete rule type, each paired with the model type
        /// that edits it.
        /// </summary>
        static readonly TypeToConstructorMapper s_objectMapEditor;

        /// <summary>
        /// Multi-rule table: keys are arrays of the five rule base types, covering column and row
        /// selection and column, row and cell operations.
        /// </summary>
        static readonly TypeToConstructorMapper s_objectMapEditorMulti;

        /// <summary>
        /// Runs once before the class is first used, so both tables are complete before any Create
        /// call. A new rule type needs a Register line here before it can get an editor.
        /// </summary>
        static CleanerViewMapper()
        {
           s_objectMapEditor = new TypeToConstructorMapper();
           s_objectMapEditor.Register<RuleSelectionColumn_All, RuleEditor_SelectionColumnAllModel>();
           s_objectMapEditor.Register<RuleSelectionColumn_List, RuleEditor_SelectionColumnListModel>();
           s_objectMapEditor.Register<RuleSelectionColumn_Range, RuleEditor_SelectionColumnRangeModel>();
           s_objectMapEditor.Register<RuleSelectionRow_Header, RuleEditor_SelectionRowHeaderModel>();
           s_objectMapEditor.Register<RuleSelectionRow_All, RuleEditor_SelectionRowAllModel>();
           s_objectMapEditor.Register<RuleSelectionRow_Range, RuleEditor_SelectionRowRangeModel>();
           s_objectMapEditor.Register<RuleSelectionRow_Empty, RuleEditor_SelectionRowEmptyModel>();
           s_objectMapEditor.Register<RuleSelectionRow_FilterSimple, RuleEditor_SelectionRowFilterSimpleModel>();
           s_objectMapEditor.Register<RuleOperationColumn_Add, RuleEditorModel_OperationColumnAdd>();
           s_objectMapEditor.Register<RuleOperationColumn_Update, RuleEditorModel_OperationColumnUpdate>();
           s_objectMapEditor.Register<RuleOperationColumn_Copy, RuleEditorModel_OperationColumnCopy>();
           s_objectMapEditor.Register<RuleOperationColumn_Merge, RuleEditorModel_OperationColumnMerge>();
           s_objectMapEditor.Register<RuleOperationColumn_Split, RuleEditorModel_OperationColumnSplit>();
           s_objectMapEditor.Register<RuleOperationColumn_Delete, RuleEditorModel_OperationColumnDelete>();
           s_objectMapEditor.Register<RuleOperationColumn_Move, RuleEditorModel_OperationColumnMove>();
           s_objectMapEditor.Register<RuleOperationRow_Add, RuleEditorModel_OperationRowAdd>();
           s_objectMapEditor.Register<RuleOperationRow_Delete, RuleEditorModel_OperationRowDelete>();
           s_objectMapEditor.Register<RuleOperationRow_Split, RuleEditorModel_OperationRowSplit>();
           s_objectMapEditor.Register<RuleOperationCell_TextAdd, RuleEditor_OperationCellTextAddModel>();
           s_objectMapEditor.Register<RuleOperationCell_TextAddExpression, RuleEditor_OperationCellTextAddExpressionModel>();
           s_objectMapEditor.Register<RuleOperationCell_TextAddRandom, RuleEditor_OperationCellTextAddRandomModel>();
           s_objectMapEditor.Register<RuleOperationCell_TextPad, RuleEditor_OperationCellTextPadModel>();
           s_objectMapEditor.Register<RuleOperationCell_TextRemove, RuleEditor_OperationCellTextRemoveModel>();
           s_objectMapEditor.Register<RuleOperationCell_TextReplace, RuleEditor_OperationCellTextReplaceModel>();
           s_objectMapEditor.Register<RuleOperationCell_TextReverse, RuleEditor_OperationCellTextReverseModel>();
           s_objectMapEditor.Register<RuleOperationCell_TextFormat, RuleEditor_OperationCellTextFormatModel>();
           s_objectMapEditor.Register<RuleOperationCell_SpaceAdd, RuleEditor_OperationCellSpaceAddModel>();
           s_objectMapEditor.Register<RuleOperationCell_SpaceRemove, RuleEditor_OperationCellSpaceRemoveModel>();
           s_objectMapEditor.Register<RuleOperationCell_NumbersAdd, RuleEditor_OperationCellNumbersAddModel>();
           s_objectMapEditor.Register<RuleOperationCell_NumbersRemove, RuleEditor_OperationCellNumbersRemoveModel>();
           s_objectMapEditor.Register<RuleOperationCell_NumbersReplace, RuleEditor_OperationCellNumbersReplaceModel>();
           s_objectMapEditor.Register<RuleOperationCell_DateTimeAdd, RuleEditor_OperationCellDateTimeAddModel>();
           s_objectMapEditor.Register<RuleOperationCell_DateTimeReplace, RuleEditor_OperationCellDateTimeReplaceModel>();
           s_objectMapEditor.Register<RuleOperationCell_ChangeCase, RuleEditor_OperationCellChangeCaseModel>();
           s_objectMapEditor.Register<RuleOperationCell_SplitName, RuleEditor_OperationCellSplitNameModel>();
           s_objectMapEditor.Register<RuleOperationCell_SplitURL, RuleEditor_OperationCellSplitURLModel>();
           s_objectMapEditor.Register<RuleOperationCell_HTMLEncode, RuleEditor_OperationCellHTMLEncodeModel>();
           s_objectMapEditor.Register<RuleOperationCell_HTMLExtract, RuleEditor_OperationCellHTMLExtractModel>();
           s_objectMapEditor.Register<RuleOperationCell_LookupFill, RuleEditor_OperationCellLookupFillModel>();
           s_objectMapEditor.Register<RuleOperationCell_LookupReplace, RuleEditor_OperationCellLookupReplaceModel>();

           // Each multi model is registered against a base-type array, so one registration covers
           // any mix of rules from that family.
           s_objectMapEditorMulti = new TypeToConstructorMapper();
           s_objectMapEditorMulti.Register<RuleSelectionColumn_Base[], RuleEditor_SelectionColumn_MultiModel>();
           s_objectMapEditorMulti.Register<RuleSelectionRow_Base[], RuleEditor_SelectionRow_MultiModel>();
           s_objectMapEditorMulti.Register<RuleOperationColumn_Base[], RuleEditorModel_OperationColumn_Multi>();
           s_objectMapEditorMulti.Register<RuleOperationRow_Base[], RuleEditorModel_OperationRow_Multi>();
           s_objectMapEditorMulti.Register<RuleOperationCell_Base[], RuleEditor_OperationCell_MultiModel>();
        }

        /// <summary>
        /// TRule is the key type given to the single-rule mapper. The rule is passed both as the
        /// mapped object and inside the argument array.
        /// </summary>
        public static TViewModel CreateEditorViewModel<TRule, TViewModel>(ICleanerContainer documentContainer, TRule tRule)
        {
            // The argument array is container first and rule second. A null container becomes
            // EmptyCleanerContainer.Instance, so the model always gets a non-null container,
            // though its ParentViewModel and DataCleaner are null.
            return s_objectMapEditor.Create<TRule, TViewModel>(tRule, new object[] { documentContainer ?? EmptyCleanerContainer.Instance, tRule });
        }

        /// <summary>
        /// Multi-rule overload: the array itself is the mapped object and the second argument. For
        /// example, three selected column selectors arrive together in one model.
        /// </summary>
        public static TViewModel CreateEditorViewModel<TRule, TViewModel>(ICleanerContainer documentContainer, TRule[] tRules)
        {
            // The same fallback to the empty container applies here. The array is passed on
            // exactly as given, including when it is empty.
            return s_objectMapEditorMulti.Create<TRule[], TViewModel>(tRules, new object[] { documentContainer ?? EmptyCleanerContainer.Instance, tRules });
        }
    }
}
