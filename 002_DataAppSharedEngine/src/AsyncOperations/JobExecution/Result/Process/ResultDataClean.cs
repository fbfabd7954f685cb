/*
 * Result a data clean run reports when it finishes without error; it adds nothing to ResultBase's
 * timing.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Process
{
  public class ResultDataClean : ResultBase
  {
  }
}
