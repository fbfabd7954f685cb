using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataLocation.Container.Model;
using DataApp.Shared.Engine.DataLocation.LocationFilter;
using DataApp.Shared.Engine.DataLocation.Location.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataApp.Shared.Engine.DataLocation.Actions
{
    public class FetchItemsParams
    {
        public ILocation Location { get; set; }
        public string RootPath { get; set; }
        public FilterAcceptReject Filter { get; set; }
    }

    public class FetchItemsResult
    {
        public ILocation Location { get; set; }
        public string RootPath { get; set; }
        public List<FileRecord> Items { get; set; }
    }

    /// <summary>
    /// Lists one level only: folders first, then files, so callers see folders ahead of files.
    /// </summary>
    public class FetchItemsAction : IAsynAction<FetchItemsParams, FetchItemsResult>
    {
        /// <summary>
        /// Called when the action is initiated, perform initialisation here
        /// </summary>
        /// <param name="monitor">Provides access to passed parameters, result and mechanism to report results</param>
        public void Initialise(Monitor<FetchItemsParams, FetchItemsResult> monitor)
        {
        }
        
        /// <summary>
        /// Called after Initialise has completed, this method is the actual
        /// task to be performed asyncrinously
        /// </summary>
        /// <param name="monitor">Provides access to passed parameters, result and mechanism to report results</param>
        public void Execute(Monitor<FetchItemsParams, FetchItemsResult> monitor)
        {
            var lsRecords = new List<FileRecord>();
            var device = monitor.Parameter.Location.Storage;

            monitor.SetMessageTemplate("Fetching items");

            // Folders are listed without the filter; only files are filtered.
            lsRecords.AddRange(device.ListFolders(monitor.Parameter.RootPath));
            // Both calls are enumerated at once here, so any IO error from storage reaches the
            // caller of Execute.
            lsRecords.AddRange(device.ListFiles(monitor.Parameter.RootPath, monitor.Parameter.Filter));

            monitor.Result = new FetchItemsResult
            {
                Location = monitor.Parameter.Location,
                RootPath = monitor.Parameter.RootPath,
                Items = lsRecords
            };

            monitor.SetMessageTemplate("Fetched");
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
