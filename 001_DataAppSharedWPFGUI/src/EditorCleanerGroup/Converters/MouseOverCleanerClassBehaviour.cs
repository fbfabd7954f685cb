/*
 * Attached behaviour that highlights a rule class while the pointer is over an element. On mouse
 * enter it asks FindVisualParent for an IEditCleanerHost and sets that host's cleaner model
 * ClassHighlight to the configured Class. On leave it sets ClassHighlight to None. Handlers are
 * added in OnAttached and removed in OnDetaching. Nothing happens when no host or model is found.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Interface;
using Microsoft.Xaml.Behaviors;
using WelmeLio.Core.WPFGUI.Extensions;
using System.Windows;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Converters
{
    public class MouseOverCleanerClassBehaviour : Behavior<FrameworkElement>
    {
        private RuleClass _ruleClass;

        public MouseOverCleanerClassBehaviour()
        {
        }


        /// <summary>
        /// Usually set in XAML. It is read on each mouse enter, so a change takes effect at the
        /// next enter.
        /// </summary>
        public RuleClass Class
        {
            get => _ruleClass;
            set => _ruleClass = value;
        }

        protected override void OnAttached()
        {
            this.AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;
            this.AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.MouseEnter -= AssociatedObject_MouseEnter;
            this.AssociatedObject.MouseLeave -= AssociatedObject_MouseLeave;

            base.OnDetaching();
        }

        /// <summary>
        /// Leave always resets to None rather than restoring an earlier value, so moving between
        /// two elements depends on leave firing before the next enter.
        /// </summary>
        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            IEditCleanerHost host = (sender as DependencyObject).FindVisualParent<IEditCleanerHost>(obj => obj is IEditCleanerHost);
            if (host?.CleanerModel != null)
            {
                host.CleanerModel.ClassHighlight = RuleClass.None;
            }
        }

        private void AssociatedObject_MouseEnter(object sender, MouseEventArgs e)
        {
            IEditCleanerHost host = (sender as DependencyObject).FindVisualParent<IEditCleanerHost>(obj => obj is IEditCleanerHost);
            if (host?.CleanerModel!=null)
            {
              host.CleanerModel.ClassHighlight = _ruleClass;
            }
        }
    }
}
