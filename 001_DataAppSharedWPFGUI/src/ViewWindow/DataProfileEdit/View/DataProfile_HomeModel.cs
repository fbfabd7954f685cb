/*
 * Model for the guide panel shown when no profile is selected or the list is empty; it only sets
 * its Title.
 */
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Params;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.View
{
     public class DataProfile_HomeModel : DataProfile_BaseModel
    {
        #region Constructor
        public DataProfile_HomeModel()
        {
            Title = "Guide";
        }
        #endregion
    }
}
