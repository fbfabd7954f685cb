/*
 * Finds conflicts among clean tasks. One kind is a task whose source full location matches its
 * target location, ignoring case. The other is a target that more than one task writes to. Each
 * such task is marked through StateConflict and counted. Both batch methods reset first.
 * ProcessTasks is lazy, so the reset and the marking happen only while the caller enumerates the
 * result, while ProcessTasksInline runs at once. Calling ProcessTask directly adds to the state
 * already held.
 */
using System.Collections.Generic;
using WelmeLio.Core.Common;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Model
{
    public class FileCleanConflictCheck : NotificationObject
    {
        /// <summary>
        /// Tasks grouped per target, matched by the target's own Equals and GetHashCode.
        /// </summary>
        private readonly Dictionary<ITargetDescriptor, List<FileCleanPreview>> _dictMultiSource = new Dictionary<ITargetDescriptor, List<FileCleanPreview>>();

        private int _sourseTargetSameCount = 0;
        private int _targetMultiSourceCount = 0;

        public FileCleanConflictCheck()
        {
            
        }

        public int ConflictCount
        {
            get { return _sourseTargetSameCount + _targetMultiSourceCount; }
        }

        public int SourseTargetSameCount
        {
            get { return _sourseTargetSameCount; }
        }

        public int TargetMultiSourceCount
        {
            get { return _targetMultiSourceCount; }
        }

        /// <summary>
        /// Counts are complete only after the returned sequence has been fully enumerated.
        /// </summary>
        public IEnumerable<T> ProcessTasks<T>(IEnumerable<T> enumTasks) where T : FileCleanPreview
        {
            Reset(); 
            foreach (T objItem in enumTasks)
            {
                ProcessTask(objItem);
                yield return objItem;
            }
        }

        public void ProcessTasksInline<T>(IEnumerable<T> enumTasks) where T : FileCleanPreview
        {
            Reset();
            foreach (T objItem in enumTasks)
            {
                ProcessTask(objItem);
            }
        }

        public void ProcessTask(FileCleanPreview cleanTask)
        {
            // Tasks without a target are never grouped or marked.
            if (cleanTask.Target == null)
                return;

            List<FileCleanPreview> objSources;
            if (!_dictMultiSource.TryGetValue(cleanTask.Target, out objSources))
            {
                objSources = new List<FileCleanPreview>();
                _dictMultiSource.Add(cleanTask.Target, objSources);
            }

            objSources.Add(cleanTask);

            // Source is read without a null check.
            if (string.Equals(cleanTask.Source.FullLocation, cleanTask.Target.Location, System.StringComparison.OrdinalIgnoreCase))
            {
                cleanTask.StateConflict = FileCleanPreview.ConflictState.SourceIsTarget;
                _sourseTargetSameCount++;
            }

            // When a second task arrives, the first is marked as well. With three tasks on one
            // target, all three are marked but the count rises only to 2. A task marked
            // SourceIsTarget above is overwritten to TargetMultiSource here while both counters
            // still rise.
            if (objSources.Count > 1)
            {
                if (objSources.Count == 2)
                {
                    objSources[0].StateConflict = FileCleanPreview.ConflictState.TargetMultiSource;
                }

                cleanTask.StateConflict = FileCleanPreview.ConflictState.TargetMultiSource;
                _targetMultiSourceCount++;
            }
        }

        public bool HasConflicts()
        {
            return _sourseTargetSameCount > 0 || _targetMultiSourceCount > 0;
        }

        private void Reset()
        {
            _dictMultiSource.Clear();
            _sourseTargetSameCount = 0;
            _targetMultiSourceCount = 0;
        }
    }
}
