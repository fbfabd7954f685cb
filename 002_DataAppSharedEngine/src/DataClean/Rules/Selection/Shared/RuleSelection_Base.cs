/*
 * Adds to a data rule an invert flag and a lazily cached usage count. InvertSelection is forced to
 * false on both read and write when the subclass cannot invert. UsageCount asks the full root to
 * count uses of this rule's ID and caches the result until RefreshUsageCount clears it.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Shared
{
	public abstract class RuleSelection_Base : CleanRule_Base
    {
        #region Variables
        private bool _invertSelection;
        private int? _usageCount;
        #endregion
        #region Constructor & Destructor
        protected RuleSelection_Base()
        {

        }
        protected RuleSelection_Base(RuleSelection_Base ruleCopy)
            : base(ruleCopy)
        {
            _invertSelection = ruleCopy._invertSelection;
        }
        #endregion
        #region Properties
        public abstract bool CanInvert { get; }
        public bool InvertSelection
        {
            get => CanInvert && _invertSelection;
			set
			{
			    // A true is stored as false when inversion is not allowed, so the stored flag
			    // never contradicts CanInvert.
			    value = CanInvert && value;
			    this.SetAndNotifyChanging(ref _invertSelection, value, nameof(InvertSelection), NotifyChanging);
			}
		}
        public int UsageCount
        {
            get
            {
                if (!_usageCount.HasValue)
                    _usageCount = this.GetRootElementFull()?.CountUsage(ID);
                return _usageCount ?? 0;
            }
        }
		#endregion
		#region Protected Methods
		protected internal void RefreshUsageCount()
                {
                    // PropertyChanged is raised only if a count had been cached.
                    if (_usageCount.HasValue)
                    {
                        _usageCount = null;
                        RaisePropertyChanged(nameof(UsageCount));
                    }
                }
		#endregion
	}
}
