// Stand-in for the vendor framework WelmeLio.Core.WPFGUI.TextEditor (not available): the text grid
// control, a plain Control with the properties the code sets and the keys the grid keeps for itself.
// It holds the grid model the views bind to and draws nothing (a renderer is not rebuilt).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid
{
    public class TextGridControl : Control
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            nameof(Model), typeof(IFastGridModel), typeof(TextGridControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ColorSchemeProperty = DependencyProperty.Register(
            nameof(ColorScheme), typeof(GridScheme), typeof(TextGridControl), new PropertyMetadata(null));

        public static readonly DependencyProperty CellFontFamilyProperty = DependencyProperty.Register(
            nameof(CellFontFamily), typeof(FontFamily), typeof(TextGridControl), new PropertyMetadata(new FontFamily("Calibri")));

        public static readonly DependencyProperty CellFontSizeProperty = DependencyProperty.Register(
            nameof(CellFontSize), typeof(double), typeof(TextGridControl), new PropertyMetadata(12.0));

        public static readonly DependencyProperty CellFontStyleProperty = DependencyProperty.Register(
            nameof(CellFontStyle), typeof(FontStyle), typeof(TextGridControl), new PropertyMetadata(FontStyles.Normal));

        public static readonly DependencyProperty CellFontWeightProperty = DependencyProperty.Register(
            nameof(CellFontWeight), typeof(FontWeight), typeof(TextGridControl), new PropertyMetadata(FontWeights.Normal));

        public IFastGridModel Model
        {
            get => (IFastGridModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public GridScheme ColorScheme
        {
            get => (GridScheme)GetValue(ColorSchemeProperty);
            set => SetValue(ColorSchemeProperty, value);
        }

        public FontFamily CellFontFamily
        {
            get => (FontFamily)GetValue(CellFontFamilyProperty);
            set => SetValue(CellFontFamilyProperty, value);
        }

        public double CellFontSize
        {
            get => (double)GetValue(CellFontSizeProperty);
            set => SetValue(CellFontSizeProperty, value);
        }

        public FontStyle CellFontStyle
        {
            get => (FontStyle)GetValue(CellFontStyleProperty);
            set => SetValue(CellFontStyleProperty, value);
        }

        public FontWeight CellFontWeight
        {
            get => (FontWeight)GetValue(CellFontWeightProperty);
            set => SetValue(CellFontWeightProperty, value);
        }

        /// <summary>
        /// True for the keys the grid handles itself (moving, selecting and editing cells), which
        /// cannot be given to a command.
        /// </summary>
        public static bool IsGestureUsed(Key key, ModifierKeys modifiers)
        {
            bool plain = (modifiers & ~ModifierKeys.Shift) == ModifierKeys.None;
            bool control = (modifiers & ~ModifierKeys.Shift) == ModifierKeys.Control;
            switch (key)
            {
                case Key.Left:
                case Key.Right:
                case Key.Up:
                case Key.Down:
                case Key.Home:
                case Key.End:
                case Key.PageUp:
                case Key.PageDown:
                    return plain || control;
                case Key.Tab:
                case Key.Enter:
                case Key.Escape:
                case Key.F2:
                case Key.Back:
                case Key.Space:
                    return plain;
                case Key.A:
                    return control && (modifiers & ModifierKeys.Shift) == 0;
            }
            return false;
        }
    }
}
