// Stand-in for the vendor framework WelmeLio.Core.WPFGUI.TextEditor (not available): the code
// editor (an AvalonEdit stand-in editor whose document can be bound) and its theming.
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

namespace WelmeLio.Core.WPFGUI.TextEditor.CodeEditor
{
    public class MVVMTextEditor : ICSharpCode.AvalonEdit.TextEditor
    {
        public static readonly DependencyProperty BoundDocumentProperty = DependencyProperty.Register(
            nameof(BoundDocument), typeof(TextDocument), typeof(MVVMTextEditor),
            new PropertyMetadata(null, (d, e) => ((MVVMTextEditor)d).Document = (TextDocument)e.NewValue ?? new TextDocument()));

        /// <summary>The document, as a bindable property.</summary>
        public TextDocument BoundDocument
        {
            get => (TextDocument)GetValue(BoundDocumentProperty);
            set => SetValue(BoundDocumentProperty, value);
        }
    }
}

namespace WelmeLio.Core.WPFGUI.TextEditor.CodeEditor.Helper
{
    public static class ThemeHelper
    {
        /// <summary>Colours the editor for the theme: background, text and the line-number (gray) colour.</summary>
        public static void ApplyTheme(ICSharpCode.AvalonEdit.TextEditor editor, bool darkMode, Color background, Color foreground, Color gray)
        {
            if (editor == null)
                return;
            editor.Background = new SolidColorBrush(background);
            editor.Foreground = new SolidColorBrush(foreground);
            editor.BorderBrush = new SolidColorBrush(gray);
            editor.CaretBrush = new SolidColorBrush(darkMode ? Colors.White : Colors.Black);
        }
    }
}
