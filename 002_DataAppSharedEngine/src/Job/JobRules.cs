using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.Job.CleanerManagement;

namespace DataApp.Shared.Engine.Job
{
    /// <summary>
    /// The rules of a job: the cleaners it uses, each held by reference (embedded in the job or
    /// kept in a file of its own).
    /// </summary>
    public class JobRules
    {
        public CleanerReferenceCollection CleanerReferences { get; } = new CleanerReferenceCollection();
    }

    public class CleanerReferenceCollection : List<CleanerReference>
    {
        public bool Contains(Predicate<CleanerReference> match) => Exists(match);
    }
}
