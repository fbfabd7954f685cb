/*
 * Abstract base for command actions. It holds the refresh flags and the result message that a
 * caller can read after Execute runs. Each subclass implements Execute against an ActionContext
 * and reports through the protected setters.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Shared
{
    /// <summary>
    /// Command Action
    /// </summary>
    public abstract class CmdActionBase : ICommandAction
    {
        /// <summary>
        /// Backing store shared by RefreshFlags and RefreshClipboard; it starts at the enum's
        /// default value.
        /// </summary>
        private RefreshFlags _refreshFlags;

        public CmdActionBase()
        {
            // Null means no result message has been set.
            ResultMessage = null;
        }

        /// <summary>
        /// Does this Command Refresh the Clipboard
        /// </summary>
        public bool RefreshClipboard
        {
            get
            {
                // True whenever the RefreshClipboard bit is present in the combined flags,
                // including when it was set through the RefreshFlags property.
                return _refreshFlags.HasFlag(RefreshFlags.RefreshClipboard);

            }
            protected set
            {
                _refreshFlags |= RefreshFlags.RefreshClipboard;
            }
        }

        /// <summary>
        /// What this Command Refreshes
        /// </summary>
        public RefreshFlags RefreshFlags
        {
            get
            {
                return _refreshFlags;
            }
            protected set
            {
                _refreshFlags = value;
            }
        }

        public string ResultMessage { get; protected set; }

        /// <summary>
        /// Execute the operation
        /// </summary>
        /// <param name="context"></param>
        /// <param name="objParams"></param>
        public abstract void Execute(ActionContext context, object objParams);
    }
}
