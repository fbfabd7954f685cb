/*
 * Bundles what a caller hands to the profile editor: the profile collection to show and two
 * optional callbacks, one that receives the edited collection on save and one that runs a
 * set-extensions step. Save and ShowSetExtensions return false when their callback is null and
 * true once it has run, so the editor can tell whether anything happened.
 */
using DataApp.Shared.Engine.FormatList;
using System;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Params
{
     public class DataProfileEditParams
    {
        #region Instance
        /// <summary>
        /// Data profile collection
        /// </summary>
        /// <param name="seperatorFormats">input data collection</param>
        /// <param name="actionSave">Action to help in saving the data profile collection</param>
        public DataProfileEditParams(DataProfileCollection seperatorFormats, Action<DataProfileCollection> actionSave)
        {
            _seperatorFormats = seperatorFormats;
            _actionSave = actionSave;
            _actionSetExtensions = null;
        }

        /// <summary>
        /// Passing a non-null actionSetExtensions is what makes CanSetAscociations true; the other
        /// constructor leaves it null.
        /// </summary>
        public DataProfileEditParams(DataProfileCollection seperatorFormats, Action<DataProfileCollection> actionSave, Action actionSetExtensions)
        {
            _seperatorFormats = seperatorFormats;
            _actionSave = actionSave;
            _actionSetExtensions = actionSetExtensions;
        }
        #endregion
        #region Data
        private readonly DataProfileCollection _seperatorFormats;

        /// <summary>
        /// Available formats
        /// This is a reference, not a copy
        /// </summary>
        public DataProfileCollection Formats => _seperatorFormats;
        #endregion
        #region Save
        private readonly Action<DataProfileCollection> _actionSave;
        /// <summary>
        /// True means only that the callback returned; an exception thrown by it propagates to the
        /// caller of Save.
        /// </summary>
        internal bool Save(DataProfileCollection newCollection)
        {
            if (_actionSave == null) return false;
            _actionSave(newCollection);
            return true;
        }
        #endregion

        #region Set Extensions
        private readonly Action _actionSetExtensions;
        public bool CanSetAscociations => _actionSetExtensions != null;
        internal bool ShowSetExtensions()
        {
            if (_actionSetExtensions == null) return false;
            _actionSetExtensions();
            return true;
        }
        #endregion
    }
}
