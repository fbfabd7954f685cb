/*
 * Hosts an expression text editor for a text-add rule and routes its editor commands to the view
 * model. The constructor builds the control and attaches two command bindings that forward
 * insert-command and insert-variable requests to model commands. It then themes the editor from
 * the application's visual service when that service supplies theme colors.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.Controls.ExpressionEditor;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Theming.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.CodeEditor.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellTextAddExpression : UserControl, IRuleEditor
    {
        #region Master Commands

        public CommandBindingCollection ViewCommandBindings
        {
            get
            {
                // Built once on first read and then cached, so repeated reads return the same
                // collection. Each handler reads ViewModel when it fires, so a DataContext set or
                // replaced later is still used, and a missing one passes a null command to
                // CommandMap.
                if (_commandBindings is null)
                {
                    // Normal Commands
                    _commandBindings = new CommandBindingCollection()
                    {
                        new CommandBinding(ExpressionCommands.InsertCommand,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandInsertCommand); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandInsertCommand); }),

                        new CommandBinding(ExpressionCommands.InsertVariable,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.VariableInsertVariable); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.VariableInsertVariable); })
                    };
                }

                return _commandBindings;
            }
        }
        private CommandBindingCollection _commandBindings;
        #endregion
        

        public RuleEditor_OperationCellTextAddExpression()
        {
            InitializeComponent();
            // Added to the control's own CommandBindings so that routed ExpressionCommands raised
            // inside it are handled here.
            CommandBindings.AddRange(ViewCommandBindings);
            this.Unloaded += Control_Unloaded;

            // The as-cast gives null when the located service is not an IThemeColorSupplier, and
            // theming is then skipped. Any color the supplier lacks becomes the color type's
            // default through GetValueOrDefault. This must follow InitializeComponent, which
            // creates textEditor.
            var themeSupplier = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as IThemeColorSupplier;
            if (!(themeSupplier is null))
            {
                ThemeHelper.ApplyTheme(textEditor, themeSupplier.DarkMode,
                    themeSupplier.GetThemeColor("Background").GetValueOrDefault(),
                    themeSupplier.GetThemeColor("Foreground").GetValueOrDefault(),
                    themeSupplier.GetThemeColor("Gray.S05").GetValueOrDefault()
                    );
            }
        }

        public RuleEditor_OperationCellTextAddExpressionModel ViewModel => (RuleEditor_OperationCellTextAddExpressionModel)DataContext;
        CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;
        private void Control_Unloaded(object sender, RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }
}
