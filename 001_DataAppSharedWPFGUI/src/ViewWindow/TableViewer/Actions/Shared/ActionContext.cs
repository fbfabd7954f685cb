/*
 * Pairs the document and the presenter that an action works on. Both are fixed at construction and
 * exposed read-only, so one context always refers to the same document and presenter.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared
{
    /// <summary>
    /// Shared Action Context
    /// </summary>
    public class ActionContext
    {
         private readonly IDocument _document;
        private readonly IDataPresenter _presenter;

        /// <summary>
        /// Neither argument is checked for null.
        /// </summary>
        public ActionContext(IDocument document, IDataPresenter presenter)
        {
            _document = document;
            _presenter = presenter;
        }

        /// <summary>
        /// Document
        /// </summary>
        public IDocument Document { get { return _document; } }

        /// <summary>
        /// Current Presenter
        /// </summary>
        public IDataPresenter Presenter { get { return _presenter; } }
    }
}
