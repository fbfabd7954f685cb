/*
 * Creates two routed commands, one for inserting a command and one for inserting a variable; the
 * static constructor builds each once and gives it help text before the class is first used.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataApp.Shared.WPFGUI.Controls.ExpressionEditor
{
    public static class ExpressionCommands
    {
        public static RoutedVALMEMEXCommand InsertCommand;
        public static RoutedVALMEMEXCommand InsertVariable;

        static ExpressionCommands()
        {
            InsertCommand = new RoutedVALMEMEXCommand("Insert Command", typeof(ExpressionCommands));
            InsertCommand.HelpText = "Insert a command at the current locations.";

            InsertVariable = new RoutedVALMEMEXCommand("Insert Variable", typeof(ExpressionCommands));
            InsertVariable.HelpText = "Insert a variable at the current locations.";
        }
    }
}
