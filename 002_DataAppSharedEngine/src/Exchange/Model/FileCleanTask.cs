/*
 * Extends a clean preview with the job that runs it. QueueTask hands a task with no conflict to
 * the job manager and keeps the returned tracker. Status and Message turn the tracker state, or a
 * conflict, into display values. CheckChanged is meant to be polled: it compares the tracker's
 * LastChange with the last value it saw and raises Status and Message notifications when they
 * differ. A task with a conflict is never queued and always reports Error.
 */
using System;
using WelmeLio.Core.Architecture.AsyncWorker;
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Model
{
    public class FileCleanTask : FileCleanPreview
    {
        /// <summary>
        /// Last tracker change seen by CheckChanged.
        /// </summary>
        private DateTime? _dtLastChange = null;
        /// <summary>
        /// Stays null until QueueTask runs on a task with no conflict.
        /// </summary>
        private DataCleanTracker _traskerTask = null;

        public FileCleanTask(ISourceDescriptor sourceDescriptor, ITargetDescriptor targetDescriptor)
            : base(sourceDescriptor, targetDescriptor)
        {
        }

        /// <summary>
        /// Get the current status od the ongoing task
        /// </summary>
        public ActionState.Status? Status
        {
            get
            {
                // Any conflict reports Error. Without a tracker the result is null, and a tracker
                // still running reports its own status. A finished tracker with row errors reports
                // Error even when it is Complete or Abandoned; otherwise its final status is
                // passed through.
                if (StateConflict == ConflictState.Normal)
                {
                    if (_traskerTask == null
                        || (_traskerTask.Status != ActionState.Status.Complete
                            && _traskerTask.Status != ActionState.Status.Abandoned
                            && _traskerTask.Status != ActionState.Status.Error))
                    {
                        return _traskerTask?.Status;
                    }

                    if (_traskerTask.ErrorCount > 0)
                    {
                        // Not Complete Successfully - Exposed item as an Error
                        return ActionState.Status.Error;
                    }
                }
                else
                {
                    return ActionState.Status.Error;
                }

                return _traskerTask?.Status;
            }
        }

        /// <summary>
        /// Get the latest message that represent the state of the task
        /// </summary>
        public string Message
        {
            get { return MakeStatusMessage(); }
        }

        /// <summary>
        /// Commit this clean down into the database, 
        /// Will contain any conflicts if needed
        /// </summary>
        public DataCleanTracker QueueTask(JobExecuteManager jobExecuteManager)
        {
            // A task with a conflict is not queued and gets back the existing tracker, which is
            // null unless it was queued earlier.
            if (this.StateConflict == ConflictState.Normal)
            {
                _traskerTask = jobExecuteManager.QueueCleanTask(base.Source, base.Target);
                // null here is important to force a update
                _dtLastChange = null;
            }

            return _traskerTask;
        }

        /// <summary>
        /// Cancel the running the task if we can
        /// </summary>
        public void Cancel()
        {
            if (_traskerTask != null)
            {
                _traskerTask.Cancel();
            }
        }

        /// <summary>
        /// Push notifications
        /// </summary>
        public bool CheckChanged(bool forceUpdate)
        {
            // The tracker is read without a null check, so QueueTask must have produced one before
            // this is polled.
            if (forceUpdate || _dtLastChange != _traskerTask.LastChange)
            {
                _dtLastChange = _traskerTask.LastChange;
                RaisePropertyChanged("Status");
                RaisePropertyChanged("Message");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Make a status message to display to the client
        /// </summary>
        /// <returns></returns>
        private string MakeStatusMessage()
        {
            // A conflict message takes priority over any tracker state.
            switch (this.StateConflict)
            {
                case ConflictState.SourceIsTarget:
                    return "The source and target are the same";
                case ConflictState.TargetMultiSource:
                    return "'" + this.Target.Name + "' is used by more than one source";

            }

            if (_traskerTask == null)
            {
                return string.Empty;
            }

            var objBuilder = new System.Text.StringBuilder();

            string strPrefix = null;
            // For example, Complete with RowCount 120 and ErrorCount 3 gives "Complete at 120, 3
            // row errors"; Error gives "Error: " plus the tracker message.
            switch (_traskerTask.Status)
            {
                case ActionState.Status.Executing:
                    strPrefix = "Processing row ";
                    break;
                case ActionState.Status.Abandoned:
                    strPrefix = "Canceled at ";
                    break;
                case ActionState.Status.Complete:
                    strPrefix = "Complete at ";
                    break;
                case ActionState.Status.Error:
                    objBuilder.Append("Error: ");
                    objBuilder.Append(_traskerTask.Message);
                    break;
                default:
                    objBuilder.Append(_traskerTask.Message);
                    break;
            }

            if (strPrefix != null)
            {
                objBuilder.Append(strPrefix);
                objBuilder.Append(_traskerTask.RowCount);
            }

            if (_traskerTask.ErrorCount > 0)
            {
                // The separator is added only when text already precedes the error count.
                if (objBuilder.Length > 0)
                {
                    objBuilder.Append(", ");
                }

                objBuilder.Append(_traskerTask.ErrorCount);
                objBuilder.Append(" row errors");
            }

            return objBuilder.ToString();
        }
    }
}
