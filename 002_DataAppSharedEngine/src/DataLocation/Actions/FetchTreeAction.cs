using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataLocation.Container.Interface;
using DataApp.Shared.Engine.DataLocation.Container.Model;
using DataApp.Shared.Engine.DataLocation.LocationFilter;
using DataApp.Shared.Engine.DataLocation.Location.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataApp.Shared.Engine.DataLocation.Actions
{
    public class FetchTreeParams
    {
        public ILocation Location { get; set; }
        public string RootPath { get; set; }
        public FilterAcceptReject Filter { get; set; }
    }

    public class FetchTreeResult
    {
        public ILocation Location { get; set; }
        public string RootPath { get; set; }
        public List<FileRecord> Items { get; set; }
    }

    /// <summary>
    /// Builds a flat list of files under the root at any depth; folders themselves are not added to
    /// the list.
    /// </summary>
    public class FetchTreeAction : IAsynAction<FetchTreeParams, FetchTreeResult>
    {
        /// <summary>
        /// Called when the action is initiated, perform initialisation here
        /// </summary>
        /// <param name="monitor">Provides access to passed parameters, result and mechanism to report results</param>
        public void Initialise(Monitor<FetchTreeParams, FetchTreeResult> monitor)
        {
        }

        /// <summary>
        /// Called after Initialise has completed, this method is the actual
        /// task to be performed asyncrinously
        /// </summary>
        /// <param name="monitor">Provides access to passed parameters, result and mechanism to report results</param>
        public void Execute(Monitor<FetchTreeParams, FetchTreeResult> monitor)
        {
            var lsRecords = new List<FileRecord>();
            var device = monitor.Parameter.Location.Storage;

            monitor.SetMessageTemplate("Fetching items");

            // Cancellation is checked through monitor.Running, so a cancelled run still sets a
            // result holding the items found so far.
            IterateFolder(device
                          , monitor.Parameter.RootPath
                          , monitor.Parameter.Filter
                          , lsRecords
                          , () => monitor.Running);

            monitor.Result = new FetchTreeResult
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

        #region Private Methods

        /// <summary>
        /// Depth first recursion: the files of a folder are added before any subfolder is visited.
        /// </summary>
        private void IterateFolder(IDeviceStorage deviceStorage
                                   , string rootPath
                                   , FilterAcceptReject filter
                                   , List<FileRecord> listItems
                                   , Func<bool> running)
        {
            try
            {
                // Checked before each folder so that cancelling stops the walk between folders.
                if (!running())
                    return;

                listItems.AddRange(deviceStorage.ListFiles(rootPath, filter));

                // The filter applies only to files; every subfolder is visited whatever the filter
                // says.
                foreach (var subFolder in deviceStorage.ListFolders(rootPath, null))
                {
                    if (!running())
                        break;

                    IterateFolder(deviceStorage, subFolder.FullPath, filter, listItems, running);
                }
            }
            catch (Exception eThrown)
            {
                // Any error stops only this branch of the tree, for example a folder that cannot
                // be read; sibling folders are still visited.
                Console.WriteLine(eThrown);
            }
        }

        #endregion
    }
}
