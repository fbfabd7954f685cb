/*
 * Fills a tooltip's templated parts from a RoutedUICommand: its icon, header text, shortcut and
 * help text. The parts are looked up when the template is applied, and UpdateControls runs then
 * and each time the Command setter is used. This lets the command be set before or after the
 * template exists. Until all four parts are found, UpdateControls changes nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Command.Helper;

namespace DataApp.Shared.WPFGUI.Command.Control
{
    /// <summary>
    /// CommandToolTip shows the icon, header, shortcut and help text
    /// of the command it is given.
    /// </summary>
    [TemplatePart(Name = PART_TooltipIcon, Type = typeof(Image))]
    [TemplatePart(Name = PART_TooltipHeader, Type = typeof(TextBlock))]
    [TemplatePart(Name = PART_TooltipShortCut, Type = typeof(TextBlock))]
    [TemplatePart(Name = PART_TooltipContents, Type = typeof(TextBlock))]
    public class CommandToolTip : ToolTip
    {
        /// <summary>
        /// These names must match the x:Name values in the control template; a part that is missing
        /// or of another type leaves its field null.
        /// </summary>
        private const string PART_TooltipIcon = "PART_TooltipIcon";
        private const string PART_TooltipHeader = "PART_TooltipHeader";
        private const string PART_TooltipShortCut = "PART_TooltipShortCut";
        private const string PART_TooltipContents = "PART_TooltipContents";

        // PART_TooltipIcon.
        private Image _iconControl;

        // PART_TooltipHeader.
        private TextBlock _headerBlock;

        // PART_TooltipShortCut.
        private TextBlock _shortCutBlock;

        // PART_TooltipContents.
        private TextBlock _contentsBlock;

        /// <summary>
        /// Command Dependency Property
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(RoutedUICommand), typeof(CommandToolTip), new UIPropertyMetadata(null));

        public CommandToolTip()
        {
        }

        static CommandToolTip()
        {
            //This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommandToolTip), new FrameworkPropertyMetadata(typeof(CommandToolTip)));
        }

        /// <summary>
        /// Get/Set for Command Dependency Property
        /// </summary>
        public RoutedUICommand Command
        {
            get { return (RoutedUICommand) GetValue(CommandProperty); }
            set
            {
                SetValue(CommandProperty, value);
                // If the template is not applied yet, this returns without effect and
                // OnApplyTemplate repeats it later.
                UpdateControls();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as casts give null for an absent or wrongly typed part, which UpdateControls
            // treats as not ready.
            _iconControl   = GetTemplateChild(PART_TooltipIcon)     as Image;
            _headerBlock   = GetTemplateChild(PART_TooltipHeader)   as TextBlock;
            _shortCutBlock = GetTemplateChild(PART_TooltipShortCut) as TextBlock;
            _contentsBlock = GetTemplateChild(PART_TooltipContents) as TextBlock;

            UpdateControls();
        }

        private void UpdateControls()
        {
            // All four parts are needed; if any one is missing, none of them is touched, not even
            // the parts that were found.
            if (_iconControl == null || _headerBlock == null || _shortCutBlock == null || _contentsBlock == null)
                return;

            // A null command blanks every part, and the visibility rules below then collapse the
            // icon and contents.
            if (Command == null)
            {
                _iconControl.Source = null;
                _headerBlock.Text = string.Empty;
                _shortCutBlock.Text = string.Empty;
                _contentsBlock.Text = string.Empty;
            }
            else
            {
                _iconControl.Source     = CommandHelper.GetImage(Command, true);
                _headerBlock.Text       = Command.Text;
                _shortCutBlock.Text     = CommandHelper.FirstShortCut(Command);
                _contentsBlock.Text     = CommandHelper.GetHelpText(Command);
            }

            // The icon collapses whenever no image was set, for example with a null command. The
            // header and shortcut blocks keep their visibility even when their text is empty.
            _iconControl.Visibility = _iconControl.Source == null ? Visibility.Collapsed : Visibility.Visible;
            _contentsBlock.Visibility = string.IsNullOrEmpty(_contentsBlock.Text) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
