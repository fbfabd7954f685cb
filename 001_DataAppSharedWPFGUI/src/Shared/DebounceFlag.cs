/*
 * Tracks a pending change that should only be acted on once a quiet period has passed since it was
 * last marked: callers MarkChange on each edit and poll PerformChange, which consumes the change
 * once the delay has elapsed.
 */
using System;

namespace DataApp.Shared.WPFGUI.Shared
{
    public class DebounceFlag
    {
        private readonly int _debouceTime;
        private bool _changePending;
        private DateTime _timeLastChange = DateTime.MinValue;

        public DebounceFlag()
        {
            _debouceTime = 250; // default: 250ms debounce time
            _changePending = false;
        }

        public DebounceFlag(int debouceTime)
        {
            _debouceTime = debouceTime;
            _changePending = false;
        }

        public DebounceFlag(int debouceTime, bool setPending)
        {
            _debouceTime = debouceTime;
            // With setPending true the last-change time is still MinValue, so the first peek
            // succeeds at once.
            _changePending = setPending;
        }

        public int DebouceTime => _debouceTime;
        public bool ChangePending => _changePending;

        public bool PeekChange()
        {
            if (!_changePending) return false;
            // Each MarkChange restarts the wait: with 250 ms, marks at 0 and 200 ms make a peek at
            // 400 ms return false and one at 460 ms return true.
            if ((DateTime.Now - _timeLastChange).TotalMilliseconds > _debouceTime)
                return true;
            return false;
        }

        public void CompleteChange()
        {
            _changePending = false;
        }

        public bool PerformChange()
        {
            if (PeekChange())
            {
                _changePending = false;
                return true;
            }
            return false;
        }

        public void MarkChange()
        {
            _changePending = true;
            _timeLastChange = DateTime.Now;
        }

        public void MarkChangeImmediate()
        {
            _changePending = true;
            // Backdating the last change by the debounce time plus 10 ms makes the next peek
            // succeed at once.
            _timeLastChange = DateTime.Now - TimeSpan.FromMilliseconds(_debouceTime + 10);
        }

        public void Reset()
        {
            _changePending = false;
            _timeLastChange = DateTime.MinValue;
        }
    }
}
