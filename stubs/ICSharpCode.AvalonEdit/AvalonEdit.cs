// Stand-in for AvalonEdit (not served here): a text document with change events and undo limit,
// highlighting definitions read from .xshd XML (the plain editor draws no colours), and a plain
// TextBox-based editor.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit.Document
{
    public class StringTextSource
    {
        public StringTextSource(string text)
        {
            // A null text becomes empty here, where AvalonEdit's StringTextSource throws
            // ArgumentNullException.
            Text = text ?? string.Empty;
        }

        public string Text { get; }
    }

    public class DocumentChangeEventArgs : EventArgs
    {
        public DocumentChangeEventArgs(int offset, string removedText, string insertedText)
        {
            Offset = offset;
            RemovedText = new StringTextSource(removedText);
            InsertedText = new StringTextSource(insertedText);
        }

        public int Offset { get; }

        public StringTextSource RemovedText { get; }

        public StringTextSource InsertedText { get; }

        public int InsertionLength => InsertedText.Text.Length;
    }

    /// <summary>Earlier texts of a document for undo, at most <see cref="SizeLimit"/> of them (0 keeps none).</summary>
    public class UndoStack
    {
        private readonly LinkedList<string> _states = new LinkedList<string>();
        private int _sizeLimit = int.MaxValue;

        public int SizeLimit
        {
            get => _sizeLimit;
            set
            {
                // A negative limit is clamped to zero here, where AvalonEdit throws
                // ArgumentOutOfRangeException.
                _sizeLimit = Math.Max(0, value);
                Trim();
            }
        }

        public bool CanUndo => _states.Count > 0;

        internal void Push(string text)
        {
            if (_sizeLimit == 0)
                return;
            _states.AddLast(text);
            Trim();
        }

        internal string Pop()
        {
            string text = _states.Last.Value;
            _states.RemoveLast();
            return text;
        }

        private void Trim()
        {
            while (_states.Count > _sizeLimit)
                _states.RemoveFirst();
        }
    }

    public class TextDocument
    {
        private string _text = string.Empty;

        public TextDocument() { }

        public TextDocument(string text)
        {
            _text = text ?? string.Empty;
        }

        public event EventHandler<DocumentChangeEventArgs> Changing;

        public event EventHandler<DocumentChangeEventArgs> Changed;

        public event EventHandler TextChanged;

        public UndoStack UndoStack { get; } = new UndoStack();

        public string Text
        {
            get => _text;
            // A null value empties the document here, where AvalonEdit's TextDocument throws
            // ArgumentNullException.
            set => Replace(0, _text.Length, value ?? string.Empty);
        }

        public void Insert(int offset, string text) => Replace(offset, 0, text);

        public void Remove(int offset, int length) => Replace(offset, length, string.Empty);

        /// <summary>Replaces <paramref name="length"/> characters at <paramref name="offset"/>, raising Changing, Changed and TextChanged.</summary>
        public void Replace(int offset, int length, string text)
        {
            if (offset < 0 || length < 0 || offset + length > _text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));
            // A null text counts as empty here, where AvalonEdit's Replace throws
            // ArgumentNullException for it.
            text = text ?? string.Empty;
            var args = new DocumentChangeEventArgs(offset, _text.Substring(offset, length), text);
            Changing?.Invoke(this, args);
            // Each change stores the whole previous text as one undo state, where AvalonEdit
            // records the change itself and can group changes.
            UndoStack.Push(_text);
            _text = _text.Substring(0, offset) + text + _text.Substring(offset + length);
            Changed?.Invoke(this, args);
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Undo()
        {
            if (UndoStack.CanUndo)
            {
                string previous = UndoStack.Pop();
                var args = new DocumentChangeEventArgs(0, _text, previous);
                Changing?.Invoke(this, args);
                _text = previous;
                Changed?.Invoke(this, args);
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>A syntax definition read from a .xshd.</summary>
    public interface IHighlightingDefinition
    {
    }

    public class HighlightingManager
    {
        public static HighlightingManager Instance { get; } = new HighlightingManager();
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        private class Definition : IHighlightingDefinition
        {
        }

        /// <summary>Reads a SyntaxDefinition through (XML that is not well formed throws).</summary>
        public static IHighlightingDefinition Load(XmlReader reader, HighlightingManager manager)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));
            // Only checks that the XML reads through; AvalonEdit's loader builds colours and rule
            // sets from it and throws on an invalid definition.
            while (reader.Read())
            {
            }
            return new Definition();
        }
    }
}

namespace ICSharpCode.AvalonEdit
{
    /// <summary>A plain text editor: a TextBox that shows and edits a <see cref="TextDocument"/>.</summary>
    public class TextEditor : TextBox
    {
        private TextDocument _document;
        private bool _syncing;

        public TextEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            Document = new TextDocument();
            TextChanged += (sender, e) =>
            {
                if (!_syncing && _document != null && _document.Text != base.Text)
                {
                    _syncing = true;
                    _document.Text = base.Text;
                    _syncing = false;
                }
            };
        }

        public TextDocument Document
        {
            get => _document;
            set
            {
                if (_document != null)
                    _document.TextChanged -= Document_TextChanged;
                _document = value;
                if (_document != null)
                    _document.TextChanged += Document_TextChanged;
                Document_TextChanged(this, EventArgs.Empty);
            }
        }

        public IHighlightingDefinition SyntaxHighlighting { get; set; }

        private void Document_TextChanged(object sender, EventArgs e)
        {
            if (_syncing)
                return;
            _syncing = true;
            int caret = CaretIndex;
            base.Text = _document?.Text ?? string.Empty;
            CaretIndex = Math.Min(caret, base.Text.Length);
            _syncing = false;
        }
    }
}
