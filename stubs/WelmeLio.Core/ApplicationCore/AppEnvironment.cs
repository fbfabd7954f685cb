// Stand-in for the vendor framework WelmeLio.ApplicationCore (not available): the application's
// environment as the engine reads it.
namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    public interface IAppEnvironmentService
    {
        /// <summary>Folder for the user's data files.</summary>
        string UserDataPath { get; }
    }
}
