/*
 * Backs the editor for a column-split rule by mirroring the rule's SplitColumns into a bound
 * collection that the view reads as ViewColumns. Adding acts on the rule's list, deleting acts on
 * the list that owns the chosen column, and template editing opens an inline token editor and
 * writes the result to that column's NameTemplate. EnableSplitOnText is derived from the rule and
 * re-announced on every rule change.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.Scripting.Token;
using DataApp.Shared.Engine.Scripting.Token.Constant;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using System;
using System.Collections.Specialized;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    public class RuleEditorModel_OperationColumnSplit : RuleEditorModel_Base<RuleOperationColumn_Split>
    {
        /// <summary>
        /// Holds one wrapper per SplitColumn, each made by the factory given in the constructor.
        /// </summary>
        private readonly BoundItemCollection<SplitColumn, ItemList<SplitColumn>> _viewSplitColumns;
        /// <summary>
        /// Not readonly so DisposeObject can null it after disposing, which makes a repeated
        /// disposal skip it.
        /// </summary>
        private ObservableToBoundAdaptor<SplitColumn, ItemList<SplitColumn>> _viewSplitColumnsAdaptor;

        public RuleEditorModel_OperationColumnSplit(ICleanerContainer documentContainer, RuleOperationColumn_Split ruleEdit)
            : base(documentContainer, ruleEdit)
        {
            _viewSplitColumns = new BoundItemCollection<SplitColumn, ItemList<SplitColumn>>(rule => new WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<SplitColumn>(rule));
            // Built after the bound collection exists, because it links the rule's list to that
            // collection.
            _viewSplitColumnsAdaptor = new ObservableToBoundAdaptor<SplitColumn, ItemList<SplitColumn>>(ruleEdit.SplitColumns, _viewSplitColumns, true);
            _viewSplitColumns.CollectionChanged += _viewSplitColumns_CollectionChanged;
        }

        /// <summary>
        /// Unsubscribes first, then disposes the adaptor, and only then runs the base cleanup.
        /// </summary>
        protected override void DisposeObject()
        {
            _viewSplitColumns.CollectionChanged -= _viewSplitColumns_CollectionChanged;
            if (_viewSplitColumnsAdaptor is not null)
            {
                _viewSplitColumnsAdaptor.Dispose();
                _viewSplitColumnsAdaptor = null;
            }
            base.DisposeObject();
        }

        public BoundItemCollection<SplitColumn, ItemList<SplitColumn>> ViewColumns => _viewSplitColumns;

        /// <summary>
        /// Evaluated on each read; OnRuleChanged re-raises it so bindings pick up a new value.
        /// </summary>
        public bool EnableSplitOnText => Rule.IsText();

        #region Command AddColumn

        private RelayCommand _cmdAddColumn;

        /// <summary>
        /// Created on first read and cached; CanAddColumn always allows it.
        /// </summary>
        public ICommand CommandAddColumn => _cmdAddColumn ?? (_cmdAddColumn = new RelayCommand(ActionAddColumn, CanAddColumn));

        /// <summary>
        /// Adds to the rule's list, not to ViewColumns; the adaptor from the constructor connects
        /// the two.
        /// </summary>
        private void ActionAddColumn(object objParam)
        {
            var columnRule = new SplitColumn();
            Rule.SplitColumns.Add(columnRule);
        }

        private bool CanAddColumn(object objParam)
        {
            return true;
        }

        #endregion

        #region Command EditTemplate

        private RelayCommand _cmdEditTemplate;

        public ICommand CommandEditTemplate => _cmdEditTemplate ?? (_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate));

        /// <summary>
        /// The parameter must be the bound wrapper of a SplitColumn; anything else, including null,
        /// is ignored.
        /// </summary>
        private void ActionEditTemplate(object objParam)
        {
            if (objParam is not WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemList<SplitColumn> boundColumns)
                return;

            // The demo token supplies the resolver and the preview, where unresolved tokens show
            // as "#Missing#".
            var token = TokenMacro.CreateDemo(TokenAreaClean.Column);
            var tokenParameters = new EditorTokenParameters(token.Resolver, FilterField, template => token.ResolveStringTokens(template, "#Missing#"), "New Column Name");
            tokenParameters.FieldTemplate = boundColumns.Model.NameTemplate;
            // Only a true result writes the edited template back; any other result keeps the old
            // NameTemplate.
            if (ViewManager.ShowViewInline<WindowEditorTokenModel>(this, re => re.Parameters = tokenParameters) is true)
            {
                boundColumns.Model.NameTemplate = tokenParameters.FieldTemplate;
            }
        }

        private bool CanEditTemplate(object objParam)
        {
            return true;
        }

        #endregion

        #region Command Delete

        private RelayCommand _cmdDelete;

        /// <summary>
        /// No can-execute predicate is given, so this model never disables the command.
        /// </summary>
        public RelayCommand CommandDelete => _cmdDelete ?? (_cmdDelete = new RelayCommand(ActionDelete));

        private void ActionDelete(object objParam)
        {
            if (objParam is not WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemList<SplitColumn> boundColumns)
                return;
            // Removes the column from the list that owns it, found by its index there, rather than
            // from ViewColumns.
            var container = boundColumns.Model.GetContainer();
            var sourceIndex = container.IndexOf(boundColumns.Model);
            container.RemoveAt(sourceIndex);
        }

        #endregion

        private void _viewSplitColumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    break;
            }
        }

        /// <summary>
        /// Raises EnableSplitOnText for any rule property, not only those that affect it.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            RaisePropertyChanged(nameof(EnableSplitOnText));
            base.OnRuleChanged(propertyName);
        }

        private bool FilterField(string fieldName)
        {
            // Remove Core columns from available columns
            return !fieldName.Contains("SystemType");
        }
    }
}
