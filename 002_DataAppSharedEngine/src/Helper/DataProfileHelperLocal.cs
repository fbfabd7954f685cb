/*
 * Extension methods on the application environment that load, merge and save the profile
 * collection at the path from FilePath.Profiles_GetPath. Loading falls back to a default
 * collection whenever the file is missing or reading it throws. LoadProfilesMerge falls back to
 * that loader when no merge result was built. Every method swallows exceptions, so callers never
 * see I/O or parse failures, and SaveProfiles gives no sign that a write failed.
 */
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.Engine.Exchange.Source;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.Constant;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using System.Linq;
using System;
using System.IO;

namespace DataApp.Shared.Engine.Helper
{
    public static class DataProfileHelperLocal
    {
        /// <summary>
        /// Get the profiles for this application file
        /// </summary>
        /// <param name="appEnvironment"></param>
        /// <returns></returns>
        public static DataProfileCollection LoadProfiles(this IAppEnvironmentService appEnvironment)
        {
            // Stays null when the file is absent or any step in the try throws, which selects the
            // defaults branch below.
            DataProfileCollection dataProfiles = null;
            try
            {
                string pathProfiles = FilePath.Profiles_GetPath(appEnvironment);

                if (File.Exists(pathProfiles))
                {
                    dataProfiles = DataProfileCollection.FromFile(pathProfiles);
                }
            }
            catch
            { }

            if (dataProfiles == null)
            {
                dataProfiles = new DataProfileCollection();
                DataProfileHelper.ResetDefaults(dataProfiles);
                // The changed state is reset after the defaults are filled in, so a freshly
                // defaulted collection does not begin in a changed state.
                dataProfiles.ResetChanged();
            }

            return dataProfiles;
        }


        /// <summary>
        /// Open this collection / update collection / merge updated collection to disk
        /// </summary>
        /// <param name="appEnvironment"></param>
        /// <param name="updateFileName"></param>
        /// <param name="mergeMode"></param>
        /// <returns></returns>
        public static DataProfileCollection LoadProfilesMerge(this IAppEnvironmentService appEnvironment, string updateFileName, ImportMergeMode mergeMode)
        {
            string pathProfiles = FilePath.Profiles_GetPath(appEnvironment);
            DataProfileCollection dataProfilesTarget = null;
            DataProfileCollection dataProfilesUpdate = null;

            try
            {
                if (File.Exists(updateFileName))
                {
                    dataProfilesUpdate = DataProfileCollection.FromFile(updateFileName);
                }

                // What db profiles are we going to merge Update into?
                switch (mergeMode)
                {
                    // ResetTarget takes the update file as the whole result. Nulling the update
                    // skips the merge loop, and a missing update file leaves the target null, so
                    // the method falls back to LoadProfiles without writing.
                    case ImportMergeMode.ResetTarget:
                        dataProfilesTarget = dataProfilesUpdate;
                        dataProfilesUpdate = null;
                        break;

                    // UpdateTarget merges into the profiles already on disk. If either file is
                    // missing no merge happens, though an existing target is still rewritten
                    // unchanged. Any other mode leaves the target null.
                    case ImportMergeMode.UpdateTarget:
                        if (File.Exists(pathProfiles))
                        {
                            dataProfilesTarget = DataProfileCollection.FromFile(pathProfiles);
                        }
                        break;
                }

                // Merge UPDATE into TARGET
                if ((dataProfilesTarget != null) && (dataProfilesUpdate != null))
                {
                    foreach (DataProfile dataProfileUpdate in dataProfilesUpdate)
                    {
                        switch (mergeMode)
                        {
                            case ImportMergeMode.UpdateTarget:
                                dataProfilesTarget.Replace(dataProfileUpdate);
                                break;
                        }
                    }
                }

                // Only if profiles ware generated
                if (dataProfilesTarget != null)
                {
                    DataProfileCollection.ToFile(dataProfilesTarget, pathProfiles, false);
                }
            }
            catch
            { }

            // If the merging didn't work, get the settings from disk
            if (dataProfilesTarget == null)
            {
                // Reached for other modes, for missing inputs, or for an exception before the
                // target was assigned. An exception after that point, such as in Replace or
                // ToFile, returns the in-memory target even though it may not have been saved.
                dataProfilesTarget = LoadProfiles(appEnvironment);
            }

            return dataProfilesTarget;
        }


        /// <summary>
        /// Save the profiles to disk
        /// </summary>
        /// <param name="dataProfiles"></param>
        /// <param name="appEnvironment"></param>
        public static void SaveProfiles(this IAppEnvironmentService appEnvironment, DataProfileCollection dataProfiles)
        {
            try
            {
                string pathProfiles = FilePath.Profiles_GetPath(appEnvironment);
                DataProfileCollection.ToFile(dataProfiles, pathProfiles, false);
            }
            catch
            { }
        }
    }
}
