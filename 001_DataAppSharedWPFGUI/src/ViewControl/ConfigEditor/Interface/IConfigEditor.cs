/*
 * Contract for an editor of a configuration. It is initialised with an owner that supplies the
 * columns, filled by SetFrom and AfterLoad, and turned back into a configuration by CopyTo or
 * ToConfiguration.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
using System.ComponentModel;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Interface
{
    public interface IConfigEditor : INotifyPropertyChanged
    {
        EncodingSupported? TextEncoding { get; set; }
        void Initialise(IConfigOwner owner);
        void SetFrom(IConfiguration configuration);
        void AfterLoad(IConfiguration configurationLoaded);
        IConfiguration CopyTo(IConfiguration configuration, bool reset);
        IConfiguration ToConfiguration();

        /// <summary>
        /// Returns its two results through the out parameters loadChange and saveChange instead of
        /// a return value.
        /// </summary>
        void Differences(IConfiguration configuration, out bool loadChange, out bool saveChange);
    }
}
