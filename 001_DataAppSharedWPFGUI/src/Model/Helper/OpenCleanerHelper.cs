/*
 * Extension methods that tie entries of an OpenCleanerCache to the cleaner references in a
 * JobRules. An entry is found either by the embedded reference ID it was opened with or by the
 * exact cleaner instance it holds. Matches decides whether an entry corresponds to a reference,
 * comparing IDs for embedded references and resolved file names for external ones.
 */
using System;
using System.Linq;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.Model.Interface;
using DataApp.Shared.Engine.Job;
using DataApp.Shared.Engine.Job.CleanerManagement;


namespace DataApp.Shared.WPFGUI.Model.Helper
{
    public static class OpenCleanerHelper
    {
        /// <summary>
        /// Sets each reference's IsDirty from the matching open cleaner's HasChanged, or to null
        /// when none is open. External references reach FindReferenceID as null through the cast
        /// and so always get null. The method returns false on every path.
        /// </summary>
        public static bool UpdateReferenceDirty(this OpenCleanerCache openCleaners, JobRules jobRules)
        {
            if (jobRules == null) { return false; }

            foreach (CleanerReference cleanerReference in jobRules.CleanerReferences.OfType<CleanerReference>())
            {
                OpenCleanerCacheEntry openCleaner = FindReferenceID(openCleaners, cleanerReference as CleanerReferenceEmbedded) as OpenCleanerCacheEntry;
                cleanerReference.IsDirty = openCleaner?.DataCleaner?.HasChanged();
            }
            return false;
        }

        /// <summary>
        /// True only when this cleaner instance is open in the cache under a reference ID that
        /// appears among the job's references. Entries opened from a file carry no reference ID and
        /// give false.
        /// </summary>
        public static bool IsContainingJob(this OpenCleanerCache openCleaners, JobRules jobRules, DataCleanRules dataCleaner)
        {
            if (jobRules == null) { return false; }
            IOpenCleanerCacheEntry openCleaner = FindCleanerInstance(openCleaners, dataCleaner);
            if (openCleaner?.ReferenceID != null && jobRules.CleanerReferences.Contains(cref => openCleaner.ReferenceID == cref.ID)) { return true; }
            return false;
        }
        /// <summary>
        /// Writes the cleaner back only into an embedded reference with the entry's ID. For other
        /// references, or a cleaner not in the cache, it returns false and saves nothing.
        /// </summary>
        public static bool SaveToContainingJob(this OpenCleanerCache openCleaners, JobRules jobRules, DataCleanRules dataCleaner)
        {
            if (jobRules == null) { return false; }
            IOpenCleanerCacheEntry openCleaner = FindCleanerInstance(openCleaners, dataCleaner);
            if (openCleaner != null)
            {
                CleanerReferenceEmbedded embed = jobRules.CleanerReferences.FirstOrDefault(cref => openCleaner.ReferenceID == cref.ID) as CleanerReferenceEmbedded;
                if (embed != null)
                {
                    embed.Save(dataCleaner);
                    return true;
                }
            }
            return false;
        }
        public static bool RefreshContainingJob(this OpenCleanerCache openCleaners, JobRules jobRules, DataCleanRules dataCleaner)
        {
            if (jobRules == null) { return false; }
            IOpenCleanerCacheEntry openCleaner = FindCleanerInstance(openCleaners, dataCleaner);
            if (openCleaner != null)
            {
                // Unlike the lookups above, this one also matches external references, by resolved
                // file name.
                CleanerReference cleanerReference = jobRules.CleanerReferences.FirstOrDefault(cref => openCleaner.Matches(cref));
                if (cleanerReference != null)
				{
                    if (cleanerReference is CleanerReferenceEmbedded embed)
                    {
                        openCleaners.RefreshEmbedded(embed, () => { return cleanerReference.Open(); });
                    }
                    if (cleanerReference is CleanerReferenceExternal external)
                    {
                        openCleaners.RefreshExternal(external.FileName, (fileName) => { return external.Open(); });
                    }
                    // True once a matching reference is found, even if the cache holds no entry
                    // under the key the refresh then looks up.
                    return true;
                }
            }
            return false;
        }
        public static IOpenCleanerCacheEntry FindReferenceID(this OpenCleanerCache openCleaners, CleanerReferenceEmbedded cleanerReference)
        {
            if (cleanerReference == null) { return null; }
            IOpenCleanerCacheEntry cleanerHandle = openCleaners.Cast<OpenCleanerCacheEntry>()
                .Where(cln => cln.ReferenceID == cleanerReference.ID)
                .FirstOrDefault();
            return cleanerHandle;
        }
        /// <summary>
        /// Compares by reference, so an equal but separate copy of the cleaner is not found.
        /// </summary>
        public static IOpenCleanerCacheEntry FindCleanerInstance(this OpenCleanerCache openCleaners, DataCleanRules dataCleaner)
        {
            if (dataCleaner == null) { return null; }
            IOpenCleanerCacheEntry cleanerHandle = openCleaners.Cast<OpenCleanerCacheEntry>()
                .Where(cln => ReferenceEquals(cln.DataCleaner, dataCleaner))
                .FirstOrDefault();
            return cleanerHandle;
        }

        public static bool Matches(this OpenCleanerHandle cleanerHandle, CleanerReference cleanerReference)
        {
            return Matches(cleanerHandle?.CacheEntry, cleanerReference);
        }
        public static bool Matches(this IOpenCleanerCacheEntry openCleaner, CleanerReference cleanerReference)
        {
            if (openCleaner == null) { return false; }
            if (cleanerReference is CleanerReferenceEmbedded embedded) { return embedded.ID == openCleaner.ReferenceID; }
            // The file names are compared ordinally and case-sensitively, unlike the cache's own
            // case-insensitive lookups.
            if (cleanerReference is CleanerReferenceExternal external) { return string.Equals(external.ResolvedFileName, openCleaner.FileName); }
            return false;
        }
    }
}
