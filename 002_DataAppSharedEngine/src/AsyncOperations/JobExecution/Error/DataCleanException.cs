/*
 * Exception that carries the ResultError of a failed data clean run; DataCleanTracker.Result
 * throws it when the stored result is an error.
 */
using System;
using System.Runtime.Serialization;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Error
{
  [Serializable]
  public class DataCleanException : Exception
  {
    private readonly ResultError _resultError;

    public DataCleanException(ResultError resultError)
    {
      _resultError = resultError;
    }

    protected DataCleanException(SerializationInfo info, StreamingContext context) :
      base(info, context)
    {
    }

    /// <summary>
    /// The ResultError given to the constructor, whose Error holds the exception the run raised.
    /// </summary>
    public ResultError Result => _resultError;
  }
}
