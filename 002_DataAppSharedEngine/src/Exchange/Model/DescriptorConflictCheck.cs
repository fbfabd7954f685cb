/*
 * Flags conflicts among source-to-target descriptor pairs. A pair whose source FullLocation equals
 * its target Location, ignoring case with an ordinal compare, is marked SourceIsTarget. Every pair
 * that shares a target with another pair is marked TargetMultiSource. ProcessTasks resets the
 * state, then runs ProcessTask on each pair lazily and yields an output the caller builds, so the
 * counts are complete only once that enumeration is fully consumed. Direct ProcessTask calls add
 * to the same dictionary and counters until the next reset.
 */
using System;
using System.Collections.Generic;

using DataApp.Shared.Engine.Exchange.Constant;
using DataApp.Shared.Engine.Exchange.Target.Interface;

using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.Exchange.Model
{
    public class DescriptorConflictCheck : NotificationObject
    {
        private int _sourceTargetSameCount;
        private int _targetMultiSourceCount;

        /// <summary>
        /// Groups pairs by target descriptor using the default equality of the ITargetDescriptor
        /// instances.
        /// </summary>
        readonly Dictionary<ITargetDescriptor, List<DescriptorPair>> _dictMultiSource = new Dictionary<ITargetDescriptor, List<DescriptorPair>>();

        public DescriptorConflictCheck()
        {
        }

        /// <summary>
        /// A pair that is both source-is-target and multi-source counts once in each counter,
        /// although its StateConflict ends as TargetMultiSource.
        /// </summary>
        public int ConflictCount { get { return _sourceTargetSameCount + _targetMultiSourceCount; } }
        public int SourseTargetSameCount { get { return _sourceTargetSameCount; } }
        public int TargetMultiSourceCount { get { return _targetMultiSourceCount; } }

        /// <summary>
        /// As an iterator, Reset runs when enumeration starts, not at the call, and each new
        /// enumeration recounts from zero. funcMakeOutput sees a pair right after it is checked, so
        /// the first pair to a shared target is handed over before the second pair marks it.
        /// </summary>
        public IEnumerable<T> ProcessTasks<T>(IEnumerable<DescriptorPair> enumTasks, Func<DescriptorPair, T> funcMakeOutput)
        {
            Reset();

            foreach (DescriptorPair origTask in enumTasks)
            {
                ProcessTask(origTask);
                yield return funcMakeOutput(origTask);
            }
        }

        public void ProcessTask(DescriptorPair cleanTask)
        {
            // Pairs with no target are neither counted nor given a conflict state.
            if (cleanTask.Target == null)
                return;

            List<DescriptorPair> listMultiSource = null;
            if (_dictMultiSource.TryGetValue(cleanTask.Target, out listMultiSource) == false)
            {
                listMultiSource = new List<DescriptorPair>();
                _dictMultiSource.Add(cleanTask.Target, listMultiSource);
            }
            listMultiSource.Add(cleanTask);

            // Source must be non-null here.
            if (string.Equals(cleanTask.Source.FullLocation, cleanTask.Target.Location, StringComparison.OrdinalIgnoreCase))
            {
                cleanTask.StateConflict = ConflictState.SourceIsTarget;
                _sourceTargetSameCount++;
            }

            // For n pairs to one target, all n are marked but the counter grows by n-1. For
            // example, 3 pairs give a count of 2. The first pair is marked when the second
            // arrives.
            if (listMultiSource.Count > 1)
            {
                if (listMultiSource.Count == 2)
                {
                    listMultiSource[0].StateConflict = ConflictState.TargetMultiSource;
                }
                cleanTask.StateConflict = ConflictState.TargetMultiSource;
                _targetMultiSourceCount++;
            }
        }

        public bool HasConflicts()
        {
            return (SourseTargetSameCount > 0 || TargetMultiSourceCount > 0);
        }

        private void Reset()
        {
            _dictMultiSource.Clear();
            _sourceTargetSameCount = 0;
            _targetMultiSourceCount = 0;
        }
    }
}
