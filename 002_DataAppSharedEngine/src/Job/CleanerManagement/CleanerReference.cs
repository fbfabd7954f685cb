using System;
using System.IO;
using DataApp.Shared.Engine.DataClean;

namespace DataApp.Shared.Engine.Job.CleanerManagement
{
    /// <summary>
    /// A job's reference to one cleaner (rule set). IsDirty is null when the state is not known.
    /// </summary>
    public abstract class CleanerReference
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public bool? IsDirty { get; set; }

        /// <summary>Loads the referenced rule set.</summary>
        public abstract DataCleanRules Open();

        /// <summary>Stores the rule set as the referenced one.</summary>
        public abstract void Save(DataCleanRules dataCleaner);
    }

    /// <summary>A cleaner stored inside the job, as the rule set's JSON text.</summary>
    public class CleanerReferenceEmbedded : CleanerReference
    {
        public string Content { get; set; }

        /// <summary>A new empty rule set when nothing is stored yet.</summary>
        public override DataCleanRules Open() => DataCleanRules.FromString(Content) ?? DataCleanRules.CreateNew(true);

        public override void Save(DataCleanRules dataCleaner)
        {
            Content = DataCleanRules.ToString(dataCleaner, true);
            IsDirty = false;
        }
    }

    /// <summary>A cleaner kept in its own file; a relative name is resolved from the job's folder.</summary>
    public class CleanerReferenceExternal : CleanerReference
    {
        public string FileName { get; set; }

        public string JobFolder { get; set; }

        public string ResolvedFileName => string.IsNullOrEmpty(FileName)
            ? FileName
            : Path.GetFullPath(Path.IsPathRooted(FileName) || string.IsNullOrEmpty(JobFolder) ? FileName : Path.Combine(JobFolder, FileName));

        public override DataCleanRules Open() => DataCleanRules.FromFile(ResolvedFileName);

        public override void Save(DataCleanRules dataCleaner)
        {
            DataCleanRules.ToFile(ResolvedFileName, dataCleaner, true);
            IsDirty = false;
        }
    }
}
