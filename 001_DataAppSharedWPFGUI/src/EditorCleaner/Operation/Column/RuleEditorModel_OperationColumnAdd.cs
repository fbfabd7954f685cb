/*
 * Backs the editor for an add-column rule. It mirrors the rule's AddColumns list into a bindable
 * collection whose items are wrapped for selection, and it offers commands to append, reorder and
 * delete entries. The append command edits the rule's own list. The move and delete commands act
 * on whatever container the selected entry reports. The adaptor built in the constructor links the
 * rule's list to the bound collection, and teardown disposes it before the base class runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows.Input;

using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.Engine.DataClean.Helper;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    public class RuleEditorModel_OperationColumnAdd : RuleEditorModel_Base<RuleOperationColumn_Add>
    {
		// Constructors **********************************************
		public RuleEditorModel_OperationColumnAdd(ICleanerContainer documentContainer, RuleOperationColumn_Add ruleEdit)
			: base(documentContainer, ruleEdit)
		{
			// View Models
			_viewAddColumns
				= new BoundItemCollection<AddColumn, ItemList<AddColumn>>(
					rule => new ItemSelect<AddColumn>(rule));
			
			// The adaptor is created after the bound collection because it takes that instance; it
			// ties ruleEdit.AddColumns to _viewAddColumns.
			_viewAddColumnsAdaptor
				= new ObservableToBoundAdaptor<AddColumn, ItemList<AddColumn>>(
					ruleEdit.AddColumns, _viewAddColumns, true);
			
			// Event Handling
			_viewAddColumns.CollectionChanged += _viewAddColumns_CollectionChanged;
		}

		// Managed Disposal ******************************************
		protected override void DisposeObject()
		{
			// Event Handling
			_viewAddColumns.CollectionChanged -= _viewAddColumns_CollectionChanged;

			// Children
			if (_viewAddColumnsAdaptor != null)
			{
				// The null check and the reset below let DisposeObject run more than once without
				// disposing the adaptor twice.
				_viewAddColumnsAdaptor.Dispose();
				_viewAddColumnsAdaptor = null;
			}

			// Base disposal runs last, after this class has unhooked its handler and released its
			// child.
			base.DisposeObject();
		}

		// View Models
		public BoundItemCollection<AddColumn, ItemList<AddColumn>> ViewColumns => _viewAddColumns;

		readonly BoundItemCollection<AddColumn, ItemList<AddColumn>> _viewAddColumns;
		ObservableToBoundAdaptor<AddColumn, ItemList<AddColumn>> _viewAddColumnsAdaptor;
		
		/// <summary>
		/// Each of these three properties calls GetDisplayList on every read rather than caching a
		/// list.
		/// </summary>
		public IEnumerable<ListEntry<AddColumn.AddCondition>> AddConditionTypes => Enum<AddColumn.AddCondition>.GetDisplayList();
		public IEnumerable<ListEntry<AddColumn.AddPlacement>> AddPlacementTypes => Enum<AddColumn.AddPlacement>.GetDisplayList();
		public IEnumerable<ListEntry<StorageType>> DataTypes => Enum<StorageType>.GetDisplayList();
		
		// Commands **************************************************
		public ICommand CommandAddColumn => _cmdAddColumn ??
			(_cmdAddColumn = new RelayCommand(ActionAddColumn, CanAddColumn));

		/// <summary>
		/// Each command is built on first read and kept in the fields below, so later reads return
		/// the same instance.
		/// </summary>
		public ICommand CommandMoveUp => _cmdMoveUp ??
			(_cmdMoveUp = new RelayCommand(ActionMoveUp, CanMoveUp));
		public ICommand CommandMoveDown => _cmdMoveDown ??
			(_cmdMoveDown = new RelayCommand(ActionMoveDown, CanMoveDown));
		public RelayCommand CommandDelete => _cmdDelete ??
			(_cmdDelete = new RelayCommand(ActionDelete));

		RelayCommand _cmdAddColumn;
		RelayCommand _cmdMoveUp;
		RelayCommand _cmdMoveDown;
		RelayCommand _cmdDelete;

		// Command Handlers
		void ActionAddColumn(object objParam)
		{
			// Appends to the rule's list itself; the view collection is not touched directly here.
			Rule.AddColumns.Add(new AddColumn());
		}
		bool CanAddColumn(object objParam) => true;

		/// <summary>
		/// Expects the parameter to be the bound ItemList wrapper; any other value gives a null
		/// model, and the method then does nothing.
		/// </summary>
		void ActionMoveUp(object objParam)
		{
			// Get Item & Container
			AddColumn addColumn = (objParam as ItemList<AddColumn>)?.Model;
			ICleanRuleContainer objContainer = addColumn?.GetContainer();

			if (objContainer != null) // Mechanism In Place To Disable If Null
			{
				// Move Up
				int iIndex = objContainer.IndexOf(addColumn);
				// Uses an offset of -1 from the entry's current index; CanMoveUp reports false for
				// the entry at index 0.
				objContainer.MoveItem(iIndex, -1);
			}
		}
		/// <summary>
		/// True only when the parameter resolves to an entry that has a container and is not first;
		/// in a three-entry list, indices 1 and 2 qualify.
		/// </summary>
		bool CanMoveUp(object objParam)
		{
			// Get Item & Container
			AddColumn addColumn = (objParam as ItemList<AddColumn>)?.Model;
			ICleanRuleContainer objContainer = addColumn?.GetContainer();

			// Can Move Up
			return
				objContainer != null &&
				objContainer.IndexOf(addColumn) > 0;
		}
		void ActionMoveDown(object objParam)
		{
			// Get Item & Container
			AddColumn addColumn = (objParam as ItemList<AddColumn>)?.Model;
			ICleanRuleContainer objContainer = addColumn?.GetContainer();

			if (objContainer != null) // Mechanism In Place To Disable If Null
			{
				// Move Down
				int iIndex = objContainer.IndexOf(addColumn);
				objContainer.MoveItem(iIndex, 1);
			}
		}
		/// <summary>
		/// Mirrors CanMoveUp at the other end: with Count 3 the test is index &lt; 2, so only
		/// indices 0 and 1 can move down.
		/// </summary>
		bool CanMoveDown(object objParam)
		{
			// Get Item & Container
			AddColumn addColumn = (objParam as ItemList<AddColumn>)?.Model;
			ICleanRuleContainer objContainer = addColumn?.GetContainer();

			// Can Move Down
			return
				objContainer != null &&
				objContainer.IndexOf(addColumn) < (objContainer.Count - 1);
		}

		/// <summary>
		/// Delete has no can-execute check, so the null test below is its only guard against a
		/// parameter that is not a wrapped entry.
		/// </summary>
		void ActionDelete(object objParam)
		{
			// Get Item & Container
			AddColumn addColumn = (objParam as ItemList<AddColumn>)?.Model;
			ICleanRuleContainer objContainer = addColumn?.GetContainer();

			if (objContainer != null) // Extra Check
				objContainer.RemoveAt(objContainer.IndexOf(addColumn));
		}

		// Event Handling ********************************************
		void _viewAddColumns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
		}

		protected override void OnRuleChanged(string propertyName)
        {
            base.OnRuleChanged(propertyName);
        }
    }
}
