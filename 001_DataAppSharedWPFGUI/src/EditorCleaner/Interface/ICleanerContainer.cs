/*
 * Contract for a view model that exposes a set of data clean rules and raises property change
 * notifications, so views can bind to DataCleaner.
 */
using DataApp.Shared.Engine.DataClean;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using System.ComponentModel;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Interface
{
    public interface ICleanerContainer : IViewModel, INotifyPropertyChanged
    {
        DataCleanRules DataCleaner { get; }
    }
}
