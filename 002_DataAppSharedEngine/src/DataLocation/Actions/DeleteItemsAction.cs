using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataLocation.Location.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataApp.Shared.Engine.DataLocation.Actions
{
    public class DeleteItemsParams
    {
        public ILocation Location { get; set; }
        public IEnumerable<string> FilePaths { get; set; }
        public IEnumerable<string> FolderPaths { get; set; }
    }

    public class DeleteItemsResult
    {
        public ILocation Location { get; set; }
        public IEnumerable<string> FilePaths { get; set; }
        public IEnumerable<string> FolderPaths { get; set; }
    }

    /// <summary>
    /// Deletes files first, then folders, and returns the input lists unchanged whatever the
    /// storage calls return.
    /// </summary>
    public class DeleteItemsAction : IAsynAction<DeleteItemsParams, DeleteItemsResult>
    {
        /// <summary>
        /// Called when the action is initiated, perform initialisation here
        /// </summary>
        /// <param name="monitor">Provides access to passed parameters, result and mechanism to report results</param>
        public void Initialise(Monitor<DeleteItemsParams, DeleteItemsResult> monitor)
        {
        }

        /// <summary>
        /// Called after Initialise has completed, this method is the actual
        /// task to be performed asyncrinously
        /// </summary>
        /// <param name="monitor">Provides access to passed parameters, result and mechanism to report results</param>
        public void Execute(Monitor<DeleteItemsParams, DeleteItemsResult> monitor)
        {
            var device = monitor.Parameter.Location.Storage;

            // A null list skips that kind of item; an empty list is still passed to storage.
            if (monitor.Parameter.FilePaths != null)
            {
                monitor.SetMessageTemplate("Deleting files");
                device.DeleteFiles(monitor.Parameter.FilePaths);
                monitor.SetMessageTemplate("Deleted");
            }

            if (monitor.Parameter.FolderPaths != null)
            {
                monitor.SetMessageTemplate("Deleting folders");
                device.DeleteFolders(monitor.Parameter.FolderPaths);
                monitor.SetMessageTemplate("Deleted");
            }

            // The result repeats the request and does not say which items were deleted.
            monitor.Result = new DeleteItemsResult()
            {
                Location = monitor.Parameter.Location,
                FilePaths = monitor.Parameter.FilePaths,
                FolderPaths = monitor.Parameter.FolderPaths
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
