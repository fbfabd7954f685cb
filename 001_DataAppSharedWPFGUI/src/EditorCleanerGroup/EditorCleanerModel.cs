/*
 * Backs the rule editor that shows a data cleaner's five rule lists (column and row selectors, and
 * column, row and cell operators) and lets the user add, cut, copy, paste, duplicate, delete,
 * reorder, auto-clean, undo and redo rules. Each rule list of the assigned DataCleanRules is
 * mirrored into a bound, selectable view through a sync adaptor. The three operator views are also
 * wrapped in CollectionViews so they can be grouped by selector. Selection is kept exclusive
 * across the five views: selecting in one clears the others, makes it the current view and builds
 * the center editor panel for the selected rules. Command edits run inside undo batches on the
 * cleaner, and the cleaner's change events are forwarded to the owning document and used to
 * refresh grouping.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Macro;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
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
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Shared;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Constants;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Interface;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper;
using DataApp.Shared.WPFGUI.Helper;
using DataApp.Shared.WPFGUI.Macro;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup
{
    /// <summary>
    /// View model for the cleaner editor. It needs a DataCleaner assigned before any command can
    /// run, because every Can... method checks HaveCleaner first.
    /// </summary>
    public class EditorCleanerModel : BaseComponentViewModel, ICleanerContainer
    {
        #region >--------------------> Local Fields <--------------------

        /// <summary>
        /// Backing fields for the command properties below. Each starts null and is created on
        /// first read of its property, then reused.
        /// </summary>
        private RelayCommand _cmdAddSelectorColumn = null;

        private RelayCommand _cmdAddSelectorRow = null;

        private RelayCommand _cmdAddProcessorColumn = null;

        private RelayCommand _cmdAddProcessorRow = null;

        private RelayCommand _cmdAddProcessorCell = null;

        private RelayCommand _cmdCut = null;

        private RelayCommand _cmdCopy = null;

        private RelayCommand _cmdPaste = null;

        private RelayCommand _relayCmdDuplicate = null;

        private RelayCommand _relayCmdDelete = null;

        private RelayCommand _relayCmdMoveUp = null;

        private RelayCommand _relayCmdMoveDown = null;

        private RelayCommand _relayCmdAutoCleanUp = null;

        private RelayCommand _relayCmdUndo = null;

        private RelayCommand _relayCmdRedo = null;

        /// <summary>
        /// Owning document. It is told about every cleaner change through CleanerChanged(this) and
        /// exposed as Document.
        /// </summary>
        private readonly IEditCleanerParent _documentContainer;

        /// <summary>
        /// The cleaner being edited. It is null until DataCleaner is set, and while null every
        /// command's can-execute returns false.
        /// </summary>
        private DataCleanRules _dataCleaner = null;

        /// <summary>
        /// Bound view of the cleaner's column selectors. Each rule is wrapped in an ItemSelect so
        /// it can carry a selection flag. The same collection instance lives for the whole model;
        /// only the adaptor feeding it is replaced when the cleaner changes.
        /// </summary>
        private readonly BoundItemCollectionSelect<RuleSelectionColumn_Base, ItemSelect<RuleSelectionColumn_Base>> _viewSelectionColumnRules;

        /// <summary>
        /// Keeps _viewSelectionColumnRules in step with the cleaner's ColumnSelectors. It is
        /// disposed and recreated on every cleaner change so that only the current cleaner feeds
        /// the view.
        /// </summary>
        private ObservableToBoundAdaptor<RuleSelectionColumn_Base, ItemSelect<RuleSelectionColumn_Base>> _viewSelectionColumnSyncAdaptor;

        private readonly BoundItemCollectionSelect<RuleSelectionRow_Base, ItemSelect<RuleSelectionRow_Base>> _viewSelectionRowRules;

        private ObservableToBoundAdaptor<RuleSelectionRow_Base, ItemSelect<RuleSelectionRow_Base>> _viewSelectionRowSyncAdaptor;

        private readonly BoundItemCollectionSelect<RuleOperationColumn_Base, ItemSelect<RuleOperationColumn_Base>> _viewOperationColumnRules;

        private ObservableToBoundAdaptor<RuleOperationColumn_Base, ItemSelect<RuleOperationColumn_Base>> _viewOperationColumnSyncAdaptor;

        private readonly BoundItemCollectionSelect<RuleOperationRow_Base, ItemSelect<RuleOperationRow_Base>> _viewOperationRowRules;

        private ObservableToBoundAdaptor<RuleOperationRow_Base, ItemSelect<RuleOperationRow_Base>> _viewOperationRowSyncAdaptor;

        private readonly BoundItemCollectionSelect<RuleOperationCell_Base, ItemSelect<RuleOperationCell_Base>> _viewOperationCellRules;

        private ObservableToBoundAdaptor<RuleOperationCell_Base, ItemSelect<RuleOperationCell_Base>> _viewOperationCellSyncAdaptor;

        /// <summary>
        /// Default CollectionView of the column operator view. Only the three operator views have
        /// one, because only they are grouped by UpdateGroup and refreshed in
        /// _dataCleaner_CleanerChanged.
        /// </summary>
        private readonly CollectionView _collectionViewColumnRules;

        private readonly CollectionView _collectionViewRowRules;

        private readonly CollectionView _collectionViewCellRules;

        /// <summary>
        /// The view that last raised a selection change. Move commands, EditRuleSelected,
        /// HaveRulesSelected and the selection-based targets of cut, copy, duplicate and delete all
        /// read from it. It stays null until the first selection change.
        /// </summary>
        private IBoundItemCollectionSelect _viewCurrent = null;

        /// <summary>
        /// Editor panel shown in the center area. The CurrentCenterPanel setter disposes the
        /// previous panel before replacing it.
        /// </summary>
        private IEditorPanel _currentCenterPanel = null;

        /// <summary>
        /// Expanded state of each of the five rule panels, set true when a rule is added to that
        /// list and by ExpandPopulated.
        /// </summary>
        private bool _showColumnSelectors = false;

        private bool _showRowSelectors = false;

        private bool _showColumnOperators = false;

        private bool _showRowOperators = false;

        private bool _showCellOperators = false;

        /// <summary>
        /// Re-entrancy guard for the selection handlers. Clearing the other views' selections
        /// raises their own SelectionChanged events, which return at once while this is true.
        /// </summary>
        private bool _selectionUpdating = false;

        /// <summary>
        /// Rule class of the current view. Together with _classHighlight it drives the Highlight...
        /// properties through HighLight_Calculate.
        /// </summary>
        private RuleClass _classCurrent = RuleClass.None;

        private RuleClass _classHighlight = RuleClass.None;

        /// <summary>
        /// Grouping chosen for the operator views. While it is anything other than None, move up
        /// and move down are disabled and cleaner changes can trigger a view refresh.
        /// </summary>
        private OperatorGroup _operatorGroup = OperatorGroup.None;

        #endregion

        #region >--------------------> Mediators <--------------------

        /// <summary>
        /// Each command is built once on first access, pairing an action with its can-execute
        /// check; the parameter that arrives is the command parameter from the binding.
        /// </summary>
        public ICommand CommandAddSelectorColumn => _cmdAddSelectorColumn
            ?? (_cmdAddSelectorColumn = new RelayCommand(ActionAddSelectorColumn, CanAddSelectorColumn));

        public ICommand CommandAddSelectorRow => _cmdAddSelectorRow
            ?? (_cmdAddSelectorRow = new RelayCommand(ActionAddSelectorRow, CanAddSelectorRow));

        public ICommand CommandAddProcessorColumn => _cmdAddProcessorColumn
            ?? (_cmdAddProcessorColumn = new RelayCommand(ActionAddProcessorColumn, CanAddProcessorColumn));

        public ICommand CommandAddProcessorRow => _cmdAddProcessorRow
            ?? (_cmdAddProcessorRow = new RelayCommand(ActionAddProcessorRow, CanAddProcessorRow));

        public ICommand CommandAddProcessorCell => _cmdAddProcessorCell
            ?? (_cmdAddProcessorCell = new RelayCommand(ActionAddProcessorCell, CanAddProcessorCell));

        public ICommand CommandCut => _cmdCut
            ?? (_cmdCut = new RelayCommand(ActionCut, CanCut));

        public ICommand CommandCopy => _cmdCopy
            ?? (_cmdCopy = new RelayCommand(ActionCopy, CanCopy));

        public ICommand CommandPaste => _cmdPaste
            ?? (_cmdPaste = new RelayCommand(ActionPaste, CanPaste));

        /// <summary>
        /// Same lazy creation as the commands above, written with a conditional expression instead
        /// of the null-coalescing operator.
        /// </summary>
        public ICommand CommandDuplicate
        {
            get { return (_relayCmdDuplicate != null) ? _relayCmdDuplicate : _relayCmdDuplicate = new RelayCommand(ActionDuplicate, ActionCanDuplicate); }
        }

        public ICommand CommandDelete
        {
            get { return (_relayCmdDelete != null) ? _relayCmdDelete : _relayCmdDelete = new RelayCommand(ActionDelete, ActionCanDelete); }
        }

        public ICommand CommandMoveUp
        {
            get { return (_relayCmdMoveUp != null) ? _relayCmdMoveUp : _relayCmdMoveUp = new RelayCommand(ActionMoveUp, ActionCanMoveUp); }
        }

        public ICommand CommandMoveDown
        {
            get { return (_relayCmdMoveDown != null) ? _relayCmdMoveDown : _relayCmdMoveDown = new RelayCommand(ActionMoveDown, ActionCanMoveDown); }
        }

        public ICommand CommandAutoCleanUp
        {
            get { return (_relayCmdAutoCleanUp != null) ? _relayCmdAutoCleanUp : _relayCmdAutoCleanUp = new RelayCommand(ActionAutoCleanUp, ActionCanAutoCleanUp); }
        }

        public ICommand CommandUndo
        {
            get { return (_relayCmdUndo != null) ? _relayCmdUndo : _relayCmdUndo = new RelayCommand(ActionUndo, ActionCanUndo); }
        }

        public ICommand CommandRedo
        {
            get { return (_relayCmdRedo != null) ? _relayCmdRedo : _relayCmdRedo = new RelayCommand(ActionRedo, ActionCanRedo); }
        }

        #region >----- ACTION: Add... -----

        /// <summary>
        /// Creates a column selector for the command parameter "all", "range" or "list". Any other
        /// value, including null or a non-string, adds nothing. A new list selector is seeded with
        /// one ColumnMarker so it starts with an entry.
        /// </summary>
        private void ActionAddSelectorColumn(object objParam)
        {
            string command = objParam as string;
            RuleSelectionColumn_Base rule = null;
            switch (command)
            {
                case "all":
                    rule = new RuleSelectionColumn_All();
                    break;
                case "range":
                    rule = new RuleSelectionColumn_Range();
                    break;
                case "list":
                    var ruleList = new RuleSelectionColumn_List();
                    ruleList.Columns.Add(new ColumnMarker());
                    rule = ruleList;
                    break;
            }
            if (rule != null)
            {
                // The selection is cleared before the add. _viewCollectionChanged marks the newly
                // added view item as selected, so the new rule ends up as the only selection and
                // its editor panel opens.
                ClearSelection();
                _dataCleaner.ColumnSelectors.Add(rule);
                // Expands the column selector panel so the newly added rule is visible.
                this.ShowColumnSelectors = true;
            }
        }
        /// <summary>
        /// An "all" column selector may exist only once, so the command is disabled when one is
        /// already present. Every other parameter is allowed whenever a cleaner is assigned.
        /// </summary>
        private bool CanAddSelectorColumn(object objParam)
        {
            if (this.HaveCleaner == false) return false;
            string command = objParam as string;
            if (command == "all")
            {
                return !_dataCleaner.ColumnSelectors.Any(rule => rule is RuleSelectionColumn_All);
            }
            return true;
        }

        /// <summary>
        /// Creates a row selector for "header", "all", "range", "empty" or "filter". A new filter
        /// selector starts with one RowFilter. Unknown parameters add nothing.
        /// </summary>
        private void ActionAddSelectorRow(object objParam)
        {
            string command = objParam as string;
            RuleSelectionRow_Base rule = null;
            switch (command)
            {
                case "header":
                    rule = new RuleSelectionRow_Header();
                    break;
                case "all":
                    rule = new RuleSelectionRow_All();
                    break;
                case "range":
                    rule = new RuleSelectionRow_Range();
                    break;
                case "empty":
                    rule = new RuleSelectionRow_Empty();
                    break;
                case "filter":
                    var ruleFilter = new RuleSelectionRow_FilterSimple();
                    ruleFilter.Filters.Add(new RowFilter());
                    rule = ruleFilter;
                    break;
            }
            if (rule != null)
            {
                ClearSelection();
                _dataCleaner.RowSelectors.Add(rule);
                this.ShowRowSelectors = true;
            }
        }
        /// <summary>
        /// Only one header selector and one "all" row selector are allowed. Other parameters are
        /// enabled whenever a cleaner exists.
        /// </summary>
        private bool CanAddSelectorRow(object objParam)
        {
            if (this.HaveCleaner == false) return false;
            switch (objParam as string)
            {
                case "header":
                    return !_dataCleaner.RowSelectors.Any(rule => rule is RuleSelectionRow_Header);
                case "all":
                    return !_dataCleaner.RowSelectors.Any(rule => rule is RuleSelectionRow_All);
            }
            return true;
        }

        /// <summary>
        /// Creates a column operator for "add", "update", "copy", "delete", "move", "merge" or
        /// "split". An add rule is seeded with one AddColumn, and a split rule with two SplitColumn
        /// entries. An unmatched parameter leaves rule null and nothing changes.
        /// </summary>
        private void ActionAddProcessorColumn(object objParam)
        {
            string command = objParam as string;
            RuleOperationColumn_Base rule = null;
            switch (command)
            {
                case "add":
                    var ruleAdd = new RuleOperationColumn_Add();
                    ruleAdd.AddColumns.Add(new AddColumn());
                    rule = ruleAdd;
                    break;
                case "update":
                    rule = new RuleOperationColumn_Update();
                    break;
                case "copy":
                    rule = new RuleOperationColumn_Copy();
                    break;
                case "delete":
                    rule = new RuleOperationColumn_Delete();
                    break;
                case "move":
                    rule = new RuleOperationColumn_Move();
                    break;
                case "merge":
                    rule = new RuleOperationColumn_Merge();
                    break;
                case "split":
                    var ruleSplit = new RuleOperationColumn_Split();
                    ruleSplit.SplitColumns.Add(new SplitColumn());
                    ruleSplit.SplitColumns.Add(new SplitColumn());
                    rule = ruleSplit;
                    break;
            }
            if (rule != null)
            {
                ClearSelection();
                _dataCleaner.ColumnOperators.Add(rule);
                this.ShowColumnOperators = true;
            }
        }
        private bool CanAddProcessorColumn(object objParam)
        {
            return this.HaveCleaner;
        }

        /// <summary>
        /// Creates a row operator for "add", "delete" or "split", then follows the same clear, add
        /// and expand steps as the other add actions.
        /// </summary>
        private void ActionAddProcessorRow(object objParam)
        {
            string command = objParam as string;
            RuleOperationRow_Base rule = null;
            switch (command)
            {
                case "add":
                    rule = new RuleOperationRow_Add();
                    break;
                case "delete":
                    rule = new RuleOperationRow_Delete();
                    break;
                case "split":
                    rule = new RuleOperationRow_Split();
                    break;
            }
            if (rule != null)
            {
                ClearSelection();
                _dataCleaner.RowOperators.Add(rule);
                this.ShowRowOperators = true;
            }
        }
        private bool CanAddProcessorRow(object objParam)
        {
            return this.HaveCleaner;
        }

        /// <summary>
        /// Maps each cell-operator parameter string to a new rule instance. Both lookup rules start
        /// with one LookupItem. An unmatched string adds nothing, and the command stays enabled for
        /// any parameter because CanAddProcessorCell only checks HaveCleaner.
        /// </summary>
        private void ActionAddProcessorCell(object objParam)
        {
            string command = objParam as string;
            RuleOperationCell_Base rule = null;
            switch (command)
            {
                case "text_add":
                    rule = new RuleOperationCell_TextAdd();
                    break;
                case "text_expression":
                    rule = new RuleOperationCell_TextAddExpression();
                    break;
                case "text_random":
                    rule = new RuleOperationCell_TextAddRandom();
                    break;
                case "text_pad":
                    rule = new RuleOperationCell_TextPad();
                    break;
                case "text_remove":
                    rule = new RuleOperationCell_TextRemove();
                    break;
                case "text_replace":
                    rule = new RuleOperationCell_TextReplace();
                    break;
                case "text_reverse":
                    rule = new RuleOperationCell_TextReverse();
                    break;
                case "text_format":
                    rule = new RuleOperationCell_TextFormat();
                    break;
                case "space_add":
                    rule = new RuleOperationCell_SpaceAdd();
                    break;
                case "space_remove":
                    rule = new RuleOperationCell_SpaceRemove();
                    break;
                case "number_add":
                    rule = new RuleOperationCell_NumbersAdd();
                    break;
                case "number_remove":
                    rule = new RuleOperationCell_NumbersRemove();
                    break;
                case "number_replace":
                    rule = new RuleOperationCell_NumbersReplace();
                    break;
                case "datetime_add":
                    rule = new RuleOperationCell_DateTimeAdd();
                    break;
                case "datetime_replace":
                    rule = new RuleOperationCell_DateTimeReplace();
                    break;
                case "change_case":
                    rule = new RuleOperationCell_ChangeCase();
                    break;
                case "name_split":
                    rule = new RuleOperationCell_SplitName();
                    break;
                case "url_split":
                    rule = new RuleOperationCell_SplitURL();
                    break;
                case "html_encode":
                    rule = new RuleOperationCell_HTMLEncode();
                    break;
                case "html_extract":
                    rule = new RuleOperationCell_HTMLExtract();
                    break;
                case "lookup_fill":
                    var ruleFill = new RuleOperationCell_LookupFill();
                    ruleFill.LookupItems.Add(new LookupItem());
                    rule = ruleFill;
                    break;
                case "lookup_replace":
                    var ruleReplace = new RuleOperationCell_LookupReplace();
                    ruleReplace.LookupItems.Add(new LookupItem());
                    rule = ruleReplace;
                    break;
            }
            if (rule != null)
            {
                ClearSelection();
                _dataCleaner.CellOperators.Add(rule);
                this.ShowCellOperators = true;
            }
        }
        private bool CanAddProcessorCell(object objParam)
        {
            return this.HaveCleaner;
        }
        #endregion

        #region >----- ACTION: Cut, Copy, Paste, Mirror, Delete -----

        /// <summary>
        /// Copies the target rules to the clipboard, then removes them. The clipboard copy is taken
        /// before any removal, so the clipboard still holds the rules even though they leave their
        /// containers.
        /// </summary>
        private void ActionCut(object objParams)
        {
            var rules = GetOperationTarget(objParams);
            if (rules.Length > 0)
            {
                InteractiveExchangeCleaner.ToClipBoard(rules);
                try
                {
                    // All removals share one undo batch, so a single undo restores every cut rule.
                    // The finally block closes the batch even if a removal throws.
                    _dataCleaner.EnterUndoBatch();
                    foreach (var cleanRule in rules)
                    {
                        // Each rule is removed from its own container, and its index is looked up
                        // again every pass because earlier removals shift later positions. Rules
                        // from different lists can therefore be cut together.
                        var ruleContainer = cleanRule.GetContainer();
                        int currentIndex = ruleContainer.IndexOf(cleanRule);
                        ruleContainer.RemoveAt(currentIndex);
                    }
                }
                finally
                {
                    _dataCleaner.ExitUndoBatch();
                }
            }
            // Clears the center panel after the cut, since the rules it edited may be gone.
            this.CurrentCenterPanel = null;
        }
        /// <summary>
        /// Enabled when the parameter is itself a rule or the current view has a selection.
        /// GetOperationTarget decides which of the two is used.
        /// </summary>
        private bool CanCut(object objParams)
        {
            return (this.HaveCleaner && (IsOperationTarget(objParams) || this.HaveRulesSelected));
        }

        /// <summary>
        /// Only copies to the clipboard; the cleaner is not changed and no undo batch is opened.
        /// </summary>
        private void ActionCopy(object objParams)
        {
            var rules = GetOperationTarget(objParams);
            if (rules.Length > 0)
            {
                InteractiveExchangeCleaner.ToClipBoard(rules);
            }
        }
        private bool CanCopy(object objParams)
        {
            return (this.HaveCleaner && (IsOperationTarget(objParams) || this.HaveRulesSelected));
        }

        /// <summary>
        /// Inserts the clipboard rules into the container for the class of the first pasted rule,
        /// so every pasted rule goes into that one list.
        /// </summary>
        private void ActionPaste(object objParams)
        {
            var pasteRules = InteractiveExchangeCleaner.CleanersFromClipBoard();
            if (InputHelper.HasContent(pasteRules))
            {
                ICleanRuleContainer rulesContainer = _dataCleaner.GetRuleClassContainer(pasteRules[0]);
                IBoundItemCollectionSelect rulesView = this.GetRuleClassView(pasteRules[0]);

                try
                {
                    // Position choice: "top" inserts at 0, "bottom" at the end, and any other
                    // parameter at the first selected index of that class's view. For example,
                    // with 4 rules and nothing selected in that view, the index is out of range
                    // and falls back to 4, the end.
                    string target = objParams.GetParameter(string.Empty);
                    int insertIndex;
                    switch (target)
                    {
                        case "top":
                            insertIndex = 0;
                            break;
                        case "bottom":
                            insertIndex = rulesContainer.Count;
                            break;
                        default:
                            insertIndex = rulesView.FirstSelectedIndex();
                            break;
                    }
                    // Clamps the index so the inserts stay within 0..Count. A negative or
                    // too-large value appends.
                    if ((insertIndex < 0) || (insertIndex > rulesContainer.Count))
                        insertIndex = rulesContainer.Count;

                    _dataCleaner.EnterUndoBatch();
                    // The old selection is cleared so that the rules marked selected on insert are
                    // not mixed with earlier ones.
                    this.ClearSelection();
                    foreach (var cleanRule in pasteRules)
                    {
                        // The index is advanced after each insert, so the clipboard order is kept:
                        // pasting three rules at index 2 places them at 2, 3 and 4.
                        rulesContainer.Insert(insertIndex++, cleanRule);
                    }
                }
                finally
                {
                    _dataCleaner.ExitUndoBatch();
                }
            }
        }
        /// <summary>
        /// Needs both a cleaner and cleaner data on the clipboard.
        /// </summary>
        private bool CanPaste(object objParams)
        {
            return (this.HaveCleaner && InteractiveExchangeCleaner.HasCleanerClipboardData());
        }

        /// <summary>
        /// Inserts a clone of each target rule directly after the original, inside one undo batch.
        /// The index is read again for each rule, so duplicating A and C in [A, B, C] gives [A, A',
        /// B, C, C'].
        /// </summary>
        private void ActionDuplicate(object objParams)
        {
            var rules = GetOperationTarget(objParams);
            try
            {
                _dataCleaner.EnterUndoBatch();
                this.ClearSelection();
                foreach (var cleanRule in rules)
                {
                    var ruleContainer = cleanRule.GetContainer();
                    // Rules that report no container are skipped rather than cloned.
                    if (ruleContainer != null)
                    {
                        int currentIndex = ruleContainer.IndexOf(cleanRule);
                        var duplicateRule = (CleanRule_Base)cleanRule.Clone();
                        ruleContainer.Insert(currentIndex + 1, duplicateRule);
                    }
                }
            }
            finally
            {
                _dataCleaner.ExitUndoBatch();
            }
        }
        private bool ActionCanDuplicate(object objParams)
        {
            return (this.HaveCleaner && (IsOperationTarget(objParams) || this.HaveRulesSelected));
        }

        /// <summary>
        /// Removes every target rule from its own container inside one undo batch, looking up each
        /// rule's index at removal time because earlier removals shift positions. It then clears
        /// the center panel.
        /// </summary>
        private void ActionDelete(object objParams)
        {
            var rules = GetOperationTarget(objParams);
            try
            {
                _dataCleaner.EnterUndoBatch();
                foreach (var cleanRule in rules)
                {
                    var ruleContainer = cleanRule.GetContainer();
                    int currentIndex = ruleContainer.IndexOf(cleanRule);
                    ruleContainer.RemoveAt(currentIndex);
                }
            }
            finally
            {
                _dataCleaner.ExitUndoBatch();
            }
            this.CurrentCenterPanel = null;
        }
        private bool ActionCanDelete(object objParams)
        {
            return (this.HaveCleaner && (IsOperationTarget(objParams) || this.HaveRulesSelected));
        }

        #endregion

        /// <summary>
        /// Moves each selected rule of the current view one place up inside a single undo batch.
        /// The indexes are copied with ToList before any move, so the loop works from the selection
        /// as it was before the container changed.
        /// </summary>
        private void ActionMoveUp(object objParam)
        {
            try
            {
                _dataCleaner.EnterUndoBatch();
                var selection = _viewCurrent.GetSelectedIndexes(false).ToList();
                foreach (var index in selection)
                {
                    // The index taken from the view is passed straight to the rule's container, so
                    // this relies on the view listing rules in the same order as their container.
                    var rule = _viewCurrent.ItemAt(index) as CleanRule_Base;
                    if (rule != null)
                        rule.GetContainer()
                            .MoveItem(index, -1);
                }
            }
            finally
            {
                _dataCleaner.ExitUndoBatch();
            }
        }
        /// <summary>
        /// Moving is disabled while the operator views are grouped. The view's own
        /// SelectionCanMoveUp decides the remaining cases.
        /// </summary>
        private bool ActionCanMoveUp(object objParam)
        {
            if (this.HaveCleaner == false) return false;
            if (_viewCurrent == null) return false;
            if (_operatorGroup != OperatorGroup.None) return false;
            return _viewCurrent.SelectionCanMoveUp();
        }

        /// <summary>
        /// Counterpart of ActionMoveUp. It passes true instead of false to GetSelectedIndexes and
        /// moves each rule by +1, again from a snapshot taken before any move.
        /// </summary>
        private void ActionMoveDown(object objParam)
        {
            try
            {
                _dataCleaner.EnterUndoBatch();
                var selection = _viewCurrent.GetSelectedIndexes(true).ToList();
                foreach (var index in selection)
                {
                    var rule = _viewCurrent.ItemAt(index) as CleanRule_Base;
                    if (rule != null)
                        rule.GetContainer()
                            .MoveItem(index, 1);
                }
            }
            finally
            {
                _dataCleaner.ExitUndoBatch();
            }
        }
        private bool ActionCanMoveDown(object objParam)
        {
            if (this.HaveCleaner == false) return false;
            if (_viewCurrent == null) return false;
            if (_operatorGroup != OperatorGroup.None) return false;
            return _viewCurrent.SelectionCanMoveDown();
        }

        /// <summary>
        /// Runs CleanerRuleCleanup over the whole cleaner inside one undo batch, so everything it
        /// changes is undone in one step.
        /// </summary>
        private void ActionAutoCleanUp(object objParam)
        {
            try
            {
                _dataCleaner.EnterUndoBatch();
                CleanerRuleCleanup.CleanUp(_dataCleaner);
            }
            finally
            {
                _dataCleaner.ExitUndoBatch();
            }
        }
        private bool ActionCanAutoCleanUp(object objParam)
        {
            if (this.HaveCleaner == false) return false;
            return true;
        }

        /// <summary>
        /// Selects the rule that the undo stack's current marker action refers to, then undoes, so
        /// the list shows the rule being affected.
        /// </summary>
        private void ActionUndo(object objParam)
        {
            this.Redo_PreProcess(_dataCleaner.UndoBroker.UndoStack.Marker);
            _dataCleaner.UndoBroker.UndoStack.Undo();
        }
        private bool ActionCanUndo(object objParam)
        {
            if (this.HaveCleaner == false) return false;
            return _dataCleaner.UndoBroker.UndoStack.CanUndo();
        }

        /// <summary>
        /// Selects the marker's rule before the redo, then selects the rule of the new marker once
        /// the redo has moved it.
        /// </summary>
        private void ActionRedo(object objParam)
        {
            this.Redo_PreProcess(_dataCleaner.UndoBroker.UndoStack.Marker);
            _dataCleaner.UndoBroker.UndoStack.Redo();
            this.Redo_PostProcess(_dataCleaner.UndoBroker.UndoStack.Marker);
        }
        /// <summary>
        /// Enabled only when a cleaner exists and its undo stack reports something to redo.
        /// </summary>
        private bool ActionCanRedo(object objParam)
        {
            if (this.HaveCleaner == false) return false;
            return _dataCleaner.UndoBroker.UndoStack.CanRedo();
        }

        #endregion

        #region >--------------------> Constructors & Distructors <--------------------

        /// <summary>
        /// Builds the five bound views, each wrapping a rule in an ItemSelect, and subscribes to
        /// their events. The views are empty until DataCleaner is set and the sync adaptors start
        /// filling them.
        /// </summary>
        public EditorCleanerModel(IEditCleanerParent documentContainer)
        {
            _documentContainer = documentContainer;
            _viewSelectionColumnRules = new BoundItemCollectionSelect<RuleSelectionColumn_Base, ItemSelect<RuleSelectionColumn_Base>>(rule => new ItemSelect<RuleSelectionColumn_Base>(rule));
            _viewSelectionRowRules = new BoundItemCollectionSelect<RuleSelectionRow_Base, ItemSelect<RuleSelectionRow_Base>>(rule => new ItemSelect<RuleSelectionRow_Base>(rule));
            _viewOperationColumnRules = new BoundItemCollectionSelect<RuleOperationColumn_Base, ItemSelect<RuleOperationColumn_Base>>(rule => new ItemSelect<RuleOperationColumn_Base>(rule));
            _viewOperationRowRules = new BoundItemCollectionSelect<RuleOperationRow_Base, ItemSelect<RuleOperationRow_Base>>(rule => new ItemSelect<RuleOperationRow_Base>(rule));
            _viewOperationCellRules = new BoundItemCollectionSelect<RuleOperationCell_Base, ItemSelect<RuleOperationCell_Base>>(rule => new ItemSelect<RuleOperationCell_Base>(rule));

            // Only the operator views get a default CollectionView, which is the object grouping
            // and Refresh act on. The selector views are exposed directly.
            _collectionViewColumnRules = (CollectionView)CollectionViewSource.GetDefaultView(_viewOperationColumnRules);
            _collectionViewRowRules = (CollectionView)CollectionViewSource.GetDefaultView(_viewOperationRowRules);
            _collectionViewCellRules = (CollectionView)CollectionViewSource.GetDefaultView(_viewOperationCellRules);

            _viewSelectionColumnRules.SelectionChanged += _viewSelectionColumnRules_SelectionChanged;
            // Every view shares _viewCollectionChanged, which handles auto-selection on add and
            // panel clearing on remove for all five lists.
            _viewSelectionColumnRules.CollectionChanged += _viewCollectionChanged;

            _viewSelectionRowRules.SelectionChanged += _viewSelectionRowRules_SelectionChanged;
            _viewSelectionRowRules.CollectionChanged += _viewCollectionChanged;

            _viewOperationColumnRules.SelectionChanged += _viewOperationColumnRules_SelectionChanged;
            _viewOperationColumnRules.CollectionChanged += _viewCollectionChanged;

            _viewOperationRowRules.SelectionChanged += _viewOperationRowRules_SelectionChanged;
            _viewOperationRowRules.CollectionChanged += _viewCollectionChanged;

            _viewOperationCellRules.SelectionChanged += _viewOperationCellRules_SelectionChanged;
            _viewOperationCellRules.CollectionChanged += _viewCollectionChanged;
        }

        /// <summary>
        /// Removes exactly the handlers the constructor added, then lets the base class finish
        /// disposal.
        /// </summary>
        protected override void DisposeObject()
        {
            _viewSelectionColumnRules.SelectionChanged -= _viewSelectionColumnRules_SelectionChanged;
            _viewSelectionColumnRules.CollectionChanged -= _viewCollectionChanged;

            _viewSelectionRowRules.SelectionChanged -= _viewSelectionRowRules_SelectionChanged;
            _viewSelectionRowRules.CollectionChanged -= _viewCollectionChanged;

            _viewOperationColumnRules.SelectionChanged -= _viewOperationColumnRules_SelectionChanged;
            _viewOperationColumnRules.CollectionChanged -= _viewCollectionChanged;

            _viewOperationRowRules.SelectionChanged -= _viewOperationRowRules_SelectionChanged;
            _viewOperationRowRules.CollectionChanged -= _viewCollectionChanged;

            _viewOperationCellRules.SelectionChanged -= _viewOperationCellRules_SelectionChanged;
            _viewOperationCellRules.CollectionChanged -= _viewCollectionChanged;

            base.DisposeObject();
        }

        #endregion

        #region >--------------------> Public Properties <--------------------

        public IEditCleanerParent Document
        {
            get { return _documentContainer; }
        }

        /// <summary>
        /// Get or Set the current data cleaner
        /// </summary>
        public DataCleanRules DataCleaner
        {
            get { return _dataCleaner; }
            // Swapping the cleaner detaches the old one first: its change handler is removed and
            // its five adaptors are disposed, so the old cleaner can no longer write into the
            // shared views. Assigning the instance already held does nothing.
            set
            {
                if (object.Equals(_dataCleaner, value) == false)
                {
                    if (_dataCleaner != null)
                    {
                        _dataCleaner.CleanerChanged -= _dataCleaner_CleanerChanged;
                        if (_viewSelectionColumnSyncAdaptor != null) { _viewSelectionColumnSyncAdaptor.Dispose(); _viewSelectionColumnSyncAdaptor = null; }
                        if (_viewSelectionRowSyncAdaptor != null) { _viewSelectionRowSyncAdaptor.Dispose(); _viewSelectionRowSyncAdaptor = null; }
                        if (_viewOperationColumnSyncAdaptor != null) { _viewOperationColumnSyncAdaptor.Dispose(); _viewOperationColumnSyncAdaptor = null; }
                        if (_viewOperationRowSyncAdaptor != null) { _viewOperationRowSyncAdaptor.Dispose(); _viewOperationRowSyncAdaptor = null; }
                        if (_viewOperationCellSyncAdaptor != null) { _viewOperationCellSyncAdaptor.Dispose(); _viewOperationCellSyncAdaptor = null; }
                    }

                    _dataCleaner = value;

                    if (_dataCleaner != null)
                    {
                        // New adaptors link each of the new cleaner's rule collections to its
                        // matching view. The change handler is attached after the adaptors are in
                        // place.
                        _viewSelectionColumnSyncAdaptor = new ObservableToBoundAdaptor<RuleSelectionColumn_Base, ItemSelect<RuleSelectionColumn_Base>>(_dataCleaner.ColumnSelectors, _viewSelectionColumnRules, true);
                        _viewSelectionRowSyncAdaptor = new ObservableToBoundAdaptor<RuleSelectionRow_Base, ItemSelect<RuleSelectionRow_Base>>(_dataCleaner.RowSelectors, _viewSelectionRowRules, true);
                        _viewOperationColumnSyncAdaptor = new ObservableToBoundAdaptor<RuleOperationColumn_Base, ItemSelect<RuleOperationColumn_Base>>(_dataCleaner.ColumnOperators, _viewOperationColumnRules, true);
                        _viewOperationRowSyncAdaptor = new ObservableToBoundAdaptor<RuleOperationRow_Base, ItemSelect<RuleOperationRow_Base>>(_dataCleaner.RowOperators, _viewOperationRowRules, true);
                        _viewOperationCellSyncAdaptor = new ObservableToBoundAdaptor<RuleOperationCell_Base, ItemSelect<RuleOperationCell_Base>>(_dataCleaner.CellOperators, _viewOperationCellRules, true);
                        _dataCleaner.CleanerChanged += _dataCleaner_CleanerChanged;
                    }
                    // The view properties return the same objects for the whole life of the model,
                    // but change notices are raised so that bindings and HaveCleaner-driven
                    // command states update.
                    this.RaisePropertyChanged("ViewSelectionColumnRules");
                    this.RaisePropertyChanged("ViewSelectionRowRules");
                    this.RaisePropertyChanged("ViewOperationColumnRules");
                    this.RaisePropertyChanged("ViewOperationRowRules");
                    this.RaisePropertyChanged("ViewOperationCellRules");
                    this.RaisePropertyChanged("HaveCleaner");

                    // Expands all five panels whatever their contents and resets the center area
                    // to the home panel. This also happens when the cleaner is set to null.
                    this.ExpandPopulated(true);
                    this.CurrentCenterPanel = new RuleEditor_HomeModel();
                }
            }
        }

        public bool HaveCleaner { get { return (_dataCleaner != null); } }

        /// <summary>
        /// False when no cleaner is assigned; otherwise it reports the cleaner's own HasChanged
        /// result.
        /// </summary>
        public bool HasCleanerChanged => _dataCleaner?.HasChanged() ?? false;

        public BoundItemCollectionSelect<RuleSelectionColumn_Base, ItemSelect<RuleSelectionColumn_Base>> ViewSelectionColumnRules
        {
            get { return _viewSelectionColumnRules; }
        }

        public BoundItemCollectionSelect<RuleSelectionRow_Base, ItemSelect<RuleSelectionRow_Base>> ViewSelectionRowRules
        {
            get { return _viewSelectionRowRules; }
        }

        public CollectionView ViewOperationColumnRules
        {
            get { return _collectionViewColumnRules; }
        }

        public CollectionView ViewOperationRowRules
        {
            get { return _collectionViewRowRules; }
        }

        public CollectionView ViewOperationCellRules
        {
            get { return _collectionViewCellRules; }
        }

        public IEditorPanel CurrentCenterPanel
        {
            get { return _currentCenterPanel; }
            // Private setter: the model owns the panel it shows and disposes the previous one
            // whenever a different panel is set, so a caller keeping an old panel holds a disposed
            // object.
            private set
            {
                if (Equals(_currentCenterPanel, value) == false)
                {
                    if (_currentCenterPanel != null)
                    { _currentCenterPanel.Dispose(); _currentCenterPanel = null; }
                    _currentCenterPanel = value;
                    // EditRuleSelected is announced together with the panel, because both change
                    // when the selection changes.
                    this.RaisePropertyChanged("EditRuleSelected");
                    this.RaisePropertyChanged("CurrentCenterPanel");
                }
            }
        }

        /// <summary>
        /// First selected rule of the current view, or null when no view has been selected yet.
        /// </summary>
        public CleanRule_Base EditRuleSelected => _viewCurrent?.FirstSelectedItem<CleanRule_Base>();

        /// <summary>
        /// When _viewCurrent is null the lifted comparison null &gt; 0 is false, so this returns
        /// false rather than throwing.
        /// </summary>
        public bool HaveRulesSelected => _viewCurrent?.SelectedCount > 0;

        /// <summary>
        /// Private selection list used by GetOperationTarget. It is null when no view is current.
        /// </summary>
        IEnumerable<CleanRule_Base> EditRulesSelected => _viewCurrent?.GetSelectedItems<CleanRule_Base>();

        public bool ShowColumnSelectors
        {
            get { return _showColumnSelectors; }
            set { this.SetAndNotify(ref _showColumnSelectors, value); }
        }

        public bool ShowRowSelectors
        {
            get { return _showRowSelectors; }
            set { this.SetAndNotify(ref _showRowSelectors, value); }
        }

        public bool ShowColumnOperators
        {
            get { return _showColumnOperators; }
            set { this.SetAndNotify(ref _showColumnOperators, value); }
        }

        public bool ShowRowOperators
        {
            get { return _showRowOperators; }
            set { this.SetAndNotify(ref _showRowOperators, value); }
        }

        public bool ShowCellOperators
        {
            get { return _showCellOperators; }
            set { this.SetAndNotify(ref _showCellOperators, value); }
        }

        public RuleClass ClassCurrent
        {
            get { return _classCurrent; }
            // On a real change both the previous and the new class raise their Highlight...
            // property, so the old panel loses its marker and the new one gains it.
            set
            {
                RuleClass oldClass = _classCurrent;
                if (this.SetAndNotify(ref _classCurrent, value))
                {
                    HighLight_FireChanged(oldClass);
                    HighLight_FireChanged(_classCurrent);
                }
            }
        }

        public RuleClass ClassHighlight
        {
            get { return _classHighlight; }
            // Works like ClassCurrent, but it sets the HighLight flag instead of the Current flag.
            set
            {
                RuleClass oldClass = _classHighlight;
                if (this.SetAndNotify(ref _classHighlight, value))
                {
                    HighLight_FireChanged(oldClass);
                    HighLight_FireChanged(_classHighlight);
                }
            }
        }

        /// <summary>
        /// Each of these is computed on every read. For example, when ClassCurrent and
        /// ClassHighlight are both SelectorColumn, this returns Current | HighLight.
        /// </summary>
        public PanelHighLight HighlightColumnSelectors => HighLight_Calculate(RuleClass.SelectorColumn);

        public PanelHighLight HighlightRowSelectors => HighLight_Calculate(RuleClass.SelectorRow);

        public PanelHighLight HighlightColumnOperators => HighLight_Calculate(RuleClass.OperatorColumn);

        public PanelHighLight HighlightRowOperators => HighLight_Calculate(RuleClass.OperatorRow);

        public PanelHighLight HighlightCellOperators => HighLight_Calculate(RuleClass.OperatorCell);

        /// <summary>
        /// Entries for the grouping picker, taken from the OperatorGroup enum's display list.
        /// </summary>
        public IEnumerable<ListEntry<OperatorGroup>> GroupByList => Enum<OperatorGroup>.GetDisplayList();

        public OperatorGroup GroupBy
        {
            get { return _operatorGroup; }
            // Grouping is rebuilt only when the value actually changes.
            set
            {
                if (SetAndNotify(ref _operatorGroup, value))
                {
                    UpdateGroup(_operatorGroup);
                }
            }
        }

        #endregion

        #region >--------------------> Public Methods <--------------------
        /// <summary>
        /// Returns to the starting state: no rule selected anywhere, the home panel shown and no
        /// current class. The panel and class are set after the deselection, so they are the final
        /// state whatever the selection handlers set along the way.
        /// </summary>
        public void ShowGuide()
        {
            _viewOperationCellRules.SelectAllItems(false);
            _viewOperationRowRules.SelectAllItems(false);
            _viewOperationColumnRules.SelectAllItems(false);
            _viewSelectionRowRules.SelectAllItems(false);
            _viewSelectionColumnRules.SelectAllItems(false);
            this.CurrentCenterPanel = new RuleEditor_HomeModel();
            this.ClassCurrent = RuleClass.None;
        }

        /// <summary>
        /// Selects the given rule only when it is not already the first selected rule, which avoids
        /// re-selecting it and rebuilding its editor panel.
        /// </summary>
        public void ShowRule(CleanRule_Base cleanRule)
        {
            if (object.Equals(this.EditRuleSelected, cleanRule) == false)
            {
                this.SelectRule(cleanRule);
            }
        }
        #endregion

        #region >--------------------> Events <--------------------

        /// <summary>
        /// Every cleaner change is reported to the document first. Grouping work follows only when
        /// the operator views are grouped.
        /// </summary>
        private void _dataCleaner_CleanerChanged(object sender, CleanerChangeEventArgs e)
        {
            Document?.CleanerChanged(this);

            if (_operatorGroup != OperatorGroup.None)
            {
                bool refreshView = false;
                // Groups are keyed on the selector a rule points to, so a view refresh is needed
                // when a selector-reference property changes or when a selector is added to or
                // removed from a selector collection.
                if (e.Action == CleanerChangeAction.Changed)
                {
                    switch (e.PropertyName)
                    {
                        case "SelectorID":
                        case "RowSelectorID":
                        case "ColumnSelectorID":
                            refreshView = true;
                            break;
                    }
                }
                else if ((e.Action == CleanerChangeAction.Added) || (e.Action == CleanerChangeAction.Removed))
                {
                    if ((e.Container is RuleSelectionColumnCollection) || (e.Container is RuleSelectionRowCollection))
                        refreshView = true;
                }
                if (refreshView)
                {
                    // Only views that currently have group descriptions are refreshed. With row
                    // grouping, for example, the row and cell views refresh and the column view is
                    // skipped.
                    if (_collectionViewColumnRules.GroupDescriptions.Count > 0)
                        _collectionViewColumnRules.Refresh();
                    if (_collectionViewRowRules.GroupDescriptions.Count > 0)
                        _collectionViewRowRules.Refresh();
                    if (_collectionViewCellRules.GroupDescriptions.Count > 0)
                        _collectionViewCellRules.Refresh();
                }
            }
        }

        /// <summary>
        /// Handles adds and removes from all five views. Other actions, such as move or reset, are
        /// ignored.
        /// </summary>
        private void _viewCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    // Only the first removed item is checked. If it was selected, its editor panel
                    // is cleared because the rule it shows has left the list.
                    var itemRemove = GetFirstOldItem<ISelectableItem>(e);
                    if (itemRemove != null)
                    {
                        if (itemRemove.IsSelected)
                            this.CurrentCenterPanel = null;
                    }
                    break;
                case NotifyCollectionChangedAction.Add:
                    // New items are selected automatically, except while the undo broker reports
                    // an undo or redo in progress; there, Redo_PreProcess and Redo_PostProcess
                    // pick the selection instead. Only the first new item of the event is
                    // selected.
                    if (_dataCleaner.UndoBroker.UndoRedo == false)
                    {
                        var itemAdded = GetFirstNewItem<ISelectableItem>(e);
                        if (itemAdded != null)
                        {
                            itemAdded.IsSelected = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Makes column selectors the only selected list. The guard is set before clearing the
        /// other four views, so their selection events return at once instead of clearing this view
        /// in turn.
        /// </summary>
        private void _viewSelectionColumnRules_SelectionChanged(BoundItemCollection<RuleSelectionColumn_Base, ItemSelect<RuleSelectionColumn_Base>> sender, BoundSelectChangeEventArgs<RuleSelectionColumn_Base> args)
        {
            if (_selectionUpdating) return;
            try
            {
                _selectionUpdating = true;
                _viewOperationCellRules.SelectAllItems(false);
                _viewOperationRowRules.SelectAllItems(false);
                _viewOperationColumnRules.SelectAllItems(false);
                _viewSelectionRowRules.SelectAllItems(false);

                // The sender becomes the current view that move commands and selection-based
                // targets act on.
                _viewCurrent = sender as IBoundItemCollectionSelect;
                SetEditingPanel<RuleSelectionColumn_Base>(sender as IBoundItemCollectionSelect);
                this.ClassCurrent = RuleClass.SelectorColumn;
            }
            finally
            {
                _selectionUpdating = false;
            }
        }

        /// <summary>
        /// Same exclusive-selection steps as the column selector handler, applied to the row
        /// selector view.
        /// </summary>
        private void _viewSelectionRowRules_SelectionChanged(BoundItemCollection<RuleSelectionRow_Base, ItemSelect<RuleSelectionRow_Base>> sender, BoundSelectChangeEventArgs<RuleSelectionRow_Base> args)
        {
            if (_selectionUpdating) return;
            try
            {
                _selectionUpdating = true;
                _viewOperationCellRules.SelectAllItems(false);
                _viewOperationRowRules.SelectAllItems(false);
                _viewOperationColumnRules.SelectAllItems(false);
                _viewSelectionColumnRules.SelectAllItems(false);

                _viewCurrent = sender as IBoundItemCollectionSelect;
                SetEditingPanel<RuleSelectionRow_Base>(sender as IBoundItemCollectionSelect);
                this.ClassCurrent = RuleClass.SelectorRow;
            }
            finally
            {
                _selectionUpdating = false;
            }
        }

        /// <summary>
        /// Same exclusive-selection steps for the column operator view.
        /// </summary>
        private void _viewOperationColumnRules_SelectionChanged(BoundItemCollection<RuleOperationColumn_Base, ItemSelect<RuleOperationColumn_Base>> sender, BoundSelectChangeEventArgs<RuleOperationColumn_Base> args)
        {
            if (_selectionUpdating) return;
            try
            {
                _selectionUpdating = true;
                _viewOperationCellRules.SelectAllItems(false);
                _viewOperationRowRules.SelectAllItems(false);
                _viewSelectionRowRules.SelectAllItems(false);
                _viewSelectionColumnRules.SelectAllItems(false);

                _viewCurrent = sender as IBoundItemCollectionSelect;

                SetEditingPanel<RuleOperationColumn_Base>(sender as IBoundItemCollectionSelect);
                this.ClassCurrent = RuleClass.OperatorColumn;
            }
            finally
            {
                _selectionUpdating = false;
            }
        }

        /// <summary>
        /// Same exclusive-selection steps for the row operator view.
        /// </summary>
        private void _viewOperationRowRules_SelectionChanged(BoundItemCollection<RuleOperationRow_Base, ItemSelect<RuleOperationRow_Base>> sender, BoundSelectChangeEventArgs<RuleOperationRow_Base> args)
        {
            if (_selectionUpdating) return;
            try
            {
                _selectionUpdating = true;
                _viewOperationCellRules.SelectAllItems(false);
                _viewOperationColumnRules.SelectAllItems(false);
                _viewSelectionRowRules.SelectAllItems(false);
                _viewSelectionColumnRules.SelectAllItems(false);

                _viewCurrent = sender as IBoundItemCollectionSelect;
                SetEditingPanel<RuleOperationRow_Base>(sender as IBoundItemCollectionSelect);
                this.ClassCurrent = RuleClass.OperatorRow;
            }
            finally
            {
                _selectionUpdating = false;
            }
        }

        /// <summary>
        /// Same exclusive-selection steps for the cell operator view.
        /// </summary>
        private void _viewOperationCellRules_SelectionChanged(BoundItemCollection<RuleOperationCell_Base, ItemSelect<RuleOperationCell_Base>> sender, BoundSelectChangeEventArgs<RuleOperationCell_Base> args)
        {
            if (_selectionUpdating) return;
            try
            {
                _selectionUpdating = true;
                _viewOperationRowRules.SelectAllItems(false);
                _viewOperationColumnRules.SelectAllItems(false);
                _viewSelectionRowRules.SelectAllItems(false);
                _viewSelectionColumnRules.SelectAllItems(false);

                _viewCurrent = sender as IBoundItemCollectionSelect;
                SetEditingPanel<RuleOperationCell_Base>(sender as IBoundItemCollectionSelect);
                this.ClassCurrent = RuleClass.OperatorCell;
            }
            finally
            {
                _selectionUpdating = false;
            }
        }

        /// <summary>
        /// Chooses the center panel from the selection count: none shows the home panel, one gets
        /// an editor for that rule, and two or more get an editor built from the array of selected
        /// rules. A null list counts as zero.
        /// </summary>
        private void SetEditingPanel<TRule>(IBoundItemCollectionSelect sourceList)
            where TRule : class
        {
            switch (sourceList?.SelectedCount ?? 0)
            {
                case 0:
                    this.CurrentCenterPanel = new RuleEditor_HomeModel();
                    break;
                case 1:
                    TRule selectedItem = sourceList?.FirstSelectedItem<TRule>();
                    this.CurrentCenterPanel = CleanerViewMapper.CreateEditorViewModel<TRule, IEditorPanel>(this, selectedItem);
                    break;
                default:
                    this.CurrentCenterPanel = CleanerViewMapper.CreateEditorViewModel<TRule, IEditorPanel>(this, sourceList?.GetSelectedItems<TRule>().ToArray());
                    break;
            }
        }

        #endregion

        #region >--------------------> Private Methods <--------------------

        /// <summary>
        /// Rebuilds grouping from scratch. All descriptions are cleared, then Column groups the
        /// column and cell operator views by the rule's column selector, and Row groups the row and
        /// cell views by its row selector. None leaves every view ungrouped.
        /// </summary>
        private void UpdateGroup(OperatorGroup viewGroup)
        {
            string groupColumn = null;
            string groupRow = null;
            string groupCell = null;

            _collectionViewColumnRules.GroupDescriptions.Clear();
            _collectionViewRowRules.GroupDescriptions.Clear();
            _collectionViewCellRules.GroupDescriptions.Clear();
            switch (viewGroup)
            {
                case OperatorGroup.Column:
                    // The paths begin with Model because the view items are ItemSelect wrappers
                    // and the grouping key lives on the wrapped rule.
                    groupCell = "Model.ColumnSelector";
                    groupColumn = "Model.ColumnSelector";
                    break;
                case OperatorGroup.Row:
                    groupCell = "Model.RowSelector";
                    groupRow = "Model.RowSelector";
                    break;
            }
            if (string.IsNullOrEmpty(groupColumn) == false)
            {
                var columnDescription = new PropertyGroupDescription(groupColumn);
                _collectionViewColumnRules.GroupDescriptions.Add(columnDescription);
            }

            if (string.IsNullOrEmpty(groupRow) == false)
            {
                var rowDescription = new PropertyGroupDescription(groupRow);
                _collectionViewRowRules.GroupDescriptions.Add(rowDescription);
            }

            if (string.IsNullOrEmpty(groupCell) == false)
            {
                var cellDescription = new PropertyGroupDescription(groupCell);
                _collectionViewCellRules.GroupDescriptions.Add(cellDescription);
            }
        }

        #region >--------------------> Undo / Redo <--------------------
        /// <summary>
        /// Selects the rule named by the given undo action before the stack acts on it. Actions
        /// that return no element leave the selection alone.
        /// </summary>
        private void Redo_PreProcess(IActionUndo undoAction)
        {
            var ruleElement = undoAction.GetElement();
            if (ruleElement != null)
            {
                this.SelectRule(ruleElement);
            }
        }

        /// <summary>
        /// Same step applied after a redo, using the marker that the redo left on the stack.
        /// </summary>
        private void Redo_PostProcess(IActionUndo undoAction)
        {
            var ruleElement = undoAction.GetElement();
            if (ruleElement != null)
            {
                this.SelectRule(ruleElement);
            }
        }
        #endregion

        #region >--------------------> Support Methods <--------------------

        /// <summary>
        /// True only when the command parameter is itself a rule instead of a plain string or null.
        /// </summary>
        private bool IsOperationTarget(object objTarget)
        {
            if (objTarget is CleanRule_Base)
                return true;
            return false;
        }

        /// <summary>
        /// Picks the rules a command acts on. A rule passed as the parameter that is not part of
        /// the selection is used alone; otherwise the whole selection is used. With A and B
        /// selected, parameter C gives [C], parameter A gives [A, B], and a null parameter gives
        /// [A, B].
        /// </summary>
        private CleanRule_Base[] GetOperationTarget(object objTarget)
        {
            var cleaner = objTarget as CleanRule_Base;
            var rulesSelected = this.EditRulesSelected?.ToArray();
            if (cleaner != null)
            {
                if ((rulesSelected == null) || (rulesSelected.Contains(cleaner) == false))
                {
                    return new CleanRule_Base[] { cleaner };
                }
            }
            // This returns null when no view is current and the parameter is not a rule.
            return rulesSelected;
        }

        /// <summary>
        /// Returns the first added item when it is a T, otherwise null. Further items in the same
        /// event are not looked at.
        /// </summary>
        private static T GetFirstNewItem<T>(NotifyCollectionChangedEventArgs e)
            where T : class
        {
            if (e.NewItems.Count > 0)
            {
                return e.NewItems[0] as T;
            }
            return default(T);
        }

        /// <summary>
        /// Mirror of GetFirstNewItem for the items an event removed.
        /// </summary>
        private static T GetFirstOldItem<T>(NotifyCollectionChangedEventArgs e)
            where T : class
        {
            if (e.OldItems.Count > 0)
            {
                return e.OldItems[0] as T;
            }
            return default(T);
        }

        /// <summary>
        /// Maps a rule's class to the view that lists rules of that class. A null rule or any other
        /// class yields null.
        /// </summary>
        private IBoundItemCollectionSelect GetRuleClassView(CleanRule_Base rule)
        {
            switch (rule?.RuleClass)
            {
                case RuleClass.OperatorCell:
                    return _viewOperationCellRules;
                case RuleClass.OperatorRow:
                    return _viewOperationRowRules;
                case RuleClass.OperatorColumn:
                    return _viewOperationColumnRules;
                case RuleClass.SelectorRow:
                    return _viewSelectionRowRules;
                case RuleClass.SelectorColumn:
                    return _viewSelectionColumnRules;
            }
            return null;
        }

        /// <summary>
        /// Deselects every item in all five views, in the same order as ShowGuide.
        /// </summary>
        private void ClearSelection()
        {
            _viewOperationCellRules.SelectAllItems(false);
            _viewOperationRowRules.SelectAllItems(false);
            _viewOperationColumnRules.SelectAllItems(false);
            _viewSelectionRowRules.SelectAllItems(false);
            _viewSelectionColumnRules.SelectAllItems(false);
        }

        /// <summary>
        /// Offers the element to every view through an as-cast, so only the view whose rule type
        /// matches gets the rule and the other four are passed null.
        /// </summary>
        private void SelectRule(ICleanRuleElement ruleElement)
        {
            if (ruleElement != null)
            {
                _viewOperationCellRules.SetSelectedItem(ruleElement as RuleOperationCell_Base);
                _viewOperationRowRules.SetSelectedItem(ruleElement as RuleOperationRow_Base);
                _viewOperationColumnRules.SetSelectedItem(ruleElement as RuleOperationColumn_Base);
                _viewSelectionRowRules.SetSelectedItem(ruleElement as RuleSelectionRow_Base);
                _viewSelectionColumnRules.SetSelectedItem(ruleElement as RuleSelectionColumn_Base);
            }
        }

        /// <summary>
        /// With force true every panel is expanded; with false only panels whose view holds rules
        /// are. The DataCleaner setter calls it with true.
        /// </summary>
        private void ExpandPopulated(bool force)
        {
            this.ShowColumnSelectors = (force || (_viewSelectionColumnRules.Count > 0));
            this.ShowRowSelectors = (force || (_viewSelectionRowRules.Count > 0));

            this.ShowColumnOperators = (force || (_viewOperationColumnRules.Count > 0));
            this.ShowRowOperators = (force || (_viewOperationRowRules.Count > 0));
            this.ShowCellOperators = (force || (_viewOperationCellRules.Count > 0));
        }

        #region >--------------------> HighLight <--------------------

        /// <summary>
        /// Raises the change notice for the Highlight... property that matches the class. None and
        /// any other class raise nothing.
        /// </summary>
        private void HighLight_FireChanged(RuleClass ruleClass)
        {
            switch (ruleClass)
            {
                case RuleClass.SelectorColumn:
                    this.RaisePropertyChanged("HighlightColumnSelectors");
                    break;
                case RuleClass.SelectorRow:
                    this.RaisePropertyChanged("HighlightRowSelectors");
                    break;
                case RuleClass.OperatorColumn:
                    this.RaisePropertyChanged("HighlightColumnOperators");
                    break;
                case RuleClass.OperatorRow:
                    this.RaisePropertyChanged("HighlightRowOperators");
                    break;
                case RuleClass.OperatorCell:
                    this.RaisePropertyChanged("HighlightCellOperators");
                    break;
            }
        }

        /// <summary>
        /// Combines the flags: Current when the class is the current one, HighLight when it is the
        /// highlighted one, both when it is both, and None otherwise.
        /// </summary>
        private PanelHighLight HighLight_Calculate(RuleClass ruleClass)
        {
            PanelHighLight highLight = PanelHighLight.None;
            if (_classCurrent == ruleClass)
                highLight |= PanelHighLight.Current;
            if (_classHighlight == ruleClass)
                highLight |= PanelHighLight.HighLight;
            return highLight;
        }

        #endregion

        #endregion

        #endregion

    }
}
