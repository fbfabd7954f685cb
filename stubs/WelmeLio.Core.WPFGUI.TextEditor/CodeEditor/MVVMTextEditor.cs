// Stand-in for the vendor framework WelmeLio.Core.WPFGUI.TextEditor (not available): the code
// editor (an AvalonEdit stand-in editor whose document, caret and selection can be bound) and its
// theming.
using System;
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

        public static readonly DependencyProperty BoundCaretOffsetProperty = DependencyProperty.Register(
            nameof(BoundCaretOffset), typeof(int), typeof(MVVMTextEditor),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((MVVMTextEditor)d).MoveCaret((int)e.NewValue)));

        public static readonly DependencyProperty BoundSelectionStartProperty = DependencyProperty.Register(
            nameof(BoundSelectionStart), typeof(int), typeof(MVVMTextEditor),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((MVVMTextEditor)d).MoveCaret((int)e.NewValue)));

        public static readonly DependencyProperty BoundSelectionLengthProperty = DependencyProperty.Register(
            nameof(BoundSelectionLength), typeof(int), typeof(MVVMTextEditor),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private bool _selecting;

        public MVVMTextEditor()
        {
            SelectionChanged += (sender, e) =>
            {
                _selecting = true;
                BoundCaretOffset = CaretIndex;
                BoundSelectionStart = SelectionStart;
                BoundSelectionLength = SelectionLength;
                _selecting = false;
            };
        }

        /// <summary>The document, as a bindable property.</summary>
        public TextDocument BoundDocument
        {
            get => (TextDocument)GetValue(BoundDocumentProperty);
            set => SetValue(BoundDocumentProperty, value);
        }

        /// <summary>The caret's offset in the text, as a bindable property.</summary>
        public int BoundCaretOffset
        {
            get => (int)GetValue(BoundCaretOffsetProperty);
            set => SetValue(BoundCaretOffsetProperty, value);
        }

        /// <summary>Where the selection starts (the caret when nothing is selected), as a bindable property.</summary>
        public int BoundSelectionStart
        {
            get => (int)GetValue(BoundSelectionStartProperty);
            set => SetValue(BoundSelectionStartProperty, value);
        }

        /// <summary>The selection's length, as a bindable property.</summary>
        public int BoundSelectionLength
        {
            get => (int)GetValue(BoundSelectionLengthProperty);
            set => SetValue(BoundSelectionLengthProperty, value);
        }

        /// <summary>A caret set from the bound side moves the editor's caret.</summary>
        private void MoveCaret(int offset)
        {
            if (!_selecting)
                CaretIndex = Math.Max(0, Math.Min(Text.Length, offset));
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
