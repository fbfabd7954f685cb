/*
 * Creates one routed command, for inserting a variable, and sets its help text once in the static
 * constructor.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataApp.Shared.WPFGUI.Controls.TemplateEditor
{
    public static class TemplateCommands
    {
        public static RoutedVALMEMEXCommand InsertVariable;

        static TemplateCommands()
        {
            InsertVariable = new RoutedVALMEMEXCommand("Insert Variable", typeof(TemplateCommands));
            InsertVariable.HelpText = "Insert a variable at the current locations.";
        }
    }
}
