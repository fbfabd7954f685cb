/*
 * Base for the detail panel models, giving each a Title that raises change notification through
 * SetAndNotify and that only derived models may set.
 */
using WelmeLio.Core.Common;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.View
{
     public class DataProfile_BaseModel : NotificationObject
    {
        #region Constructor
        public DataProfile_BaseModel()
        {
        }
        #endregion

        #region Title
        private string _strPanelTitle;
        public string Title 
        { 
            get => _strPanelTitle; 
            protected set => SetAndNotify(ref _strPanelTitle, value); 
        }
        #endregion
    }

}
