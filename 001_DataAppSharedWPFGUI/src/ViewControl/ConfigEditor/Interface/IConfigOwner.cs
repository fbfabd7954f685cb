/*
 * Contract for the owner a config editor is initialised with. It exposes the column collection and
 * raises change notifications.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System.ComponentModel;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Interface
{
    public interface IConfigOwner : INotifyPropertyChanged
    {
        IColumnCollection Columns { get; }
    }
}
