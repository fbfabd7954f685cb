using System.Linq;
using DataApp.Shared.Engine.DataLocation.Location.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataApp.Shared.Engine.DataLocation.Actions
{
    public class MoveItemsParams
    {
        public ILocation Location { get; set; }
        public string PathFrom { get; set; }
        public string PathTo { get; set; }
        public bool IsDirectory { get; set; }
    }

    public class MoveItemsResult
    {
        public ILocation Location { get; set; }
        public string PathFrom { get; set; }
        public string PathTo { get; set; }
    }

    /// <summary>
    /// Moves one file or folder; whether MoveFile or MoveFolder succeeded is not passed on to the
    /// result.
    /// </summary>
    public class MoveItemsAction : IAsynAction<MoveItemsParams,MoveItemsResult>
    {
        /// <summary>
        /// Called when the action is initiated, perform initialisation here
        /// </summary>
        /// <param name="monitor">Provides access to passed parameters, result and mechanism to report results</param>
        public void Initialise(Monitor<MoveItemsParams, MoveItemsResult> monitor)
        {
        }

        /// <summary>
        /// Called after Initialise has completed, this method is the actual
        /// task to be performed asyncrinously
        /// </summary>
        /// <param name="monitor">Provides access to passed parameters, result and mechanism to report results</param>
        public void Execute(Monitor<MoveItemsParams, MoveItemsResult> monitor)
        {
            var device = monitor.Parameter.Location.Storage;

            if (monitor.Parameter.IsDirectory)
            {
                monitor.SetMessageTemplate("Moving folder");
                device.MoveFolder(monitor.Parameter.PathFrom, monitor.Parameter.PathTo);
                monitor.SetMessageTemplate("Moved");
            }
            else
            {
                monitor.SetMessageTemplate("Moving file");
                device.MoveFile(monitor.Parameter.PathFrom, monitor.Parameter.PathTo);
                monitor.SetMessageTemplate("Moved");
            }

            // The result echoes the requested paths even when the move was refused because the
            // source was missing or the target existed.
            monitor.Result = new MoveItemsResult
            {
                Location = monitor.Parameter.Location,
                PathFrom = monitor.Parameter.PathFrom,
                PathTo = monitor.Parameter.PathTo
            };
        }

        /// <summary>
        /// When cancelled this method is called
        /// Note: A cancelled action, will still return the result from the state
        /// when it was cancelled
        /// 
        /// Use this to confirm if the action was cancelled instead of checking the monitor Running property
        /// </summary>
        public void Abandon()
        {
        }
    }

}
