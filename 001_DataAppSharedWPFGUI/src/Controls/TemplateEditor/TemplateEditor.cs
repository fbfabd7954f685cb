/*
 * Makes the shared MVVM text editor a template editor by reading the template syntax definition
 * embedded in this assembly and applying it as the editor's highlighting at construction.
 */
using WelmeLio.Core.WPFGUI.TextEditor.CodeEditor;
using System.IO;
using System.Xml;
using System.Reflection;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

namespace DataApp.Shared.WPFGUI.Controls.TemplateEditor
{
    public class TemplateEditor : MVVMTextEditor
    {
        public TemplateEditor()
        {
            // The name has to match the embedded resource's full name exactly; otherwise the
            // stream is null and no highlighting can be read.
            using (Stream s = Assembly.GetExecutingAssembly().
                    GetManifestResourceStream("DataApp.Shared.WPFGUI.Controls.TemplateEditor.Template-Syntax.xshd"))
            {
                using (XmlTextReader reader = new XmlTextReader(s))
                {
                    this.SyntaxHighlighting = HighlightingLoader.Load(reader, HighlightingManager.Instance);
                }
            }
        }
    }
}
