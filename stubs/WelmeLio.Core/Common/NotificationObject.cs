// Stand-in for the vendor framework WelmeLio.Core (not available): property-change notification base.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WelmeLio.Core.Common
{
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected bool SetAndNotify<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>Calls <paramref name="changing"/> with the old value before the field is set.</summary>
        protected internal bool SetAndNotifyChanging<T>(ref T field, T value, string propertyName, Action<string, object> changing)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            changing?.Invoke(propertyName, field);
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected internal bool SetAndNotifyChanging<T>(ref T field, T value, Action<string, object> changing, [CallerMemberName] string propertyName = null)
            => SetAndNotifyChanging(ref field, value, propertyName, changing);
    }
}
