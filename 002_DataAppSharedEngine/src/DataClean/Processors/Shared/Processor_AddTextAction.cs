/*
 * Places inserted text into a source string at an offset counted from the front or from the back,
 * or replaces the string outright. It can also report whether that insertion point falls at the
 * string's start or end.
 */
using System;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;

namespace DataApp.Shared.Engine.DataClean.Processors.Shared
{
  public class Processor_AddTextAction
  {
    private readonly Rule_AddTextAction.Action _actTextAction;
    private readonly int _nOffset;

    public Processor_AddTextAction()
    {
    }

    public Processor_AddTextAction(Rule_AddTextAction ataClone)
    {
      _actTextAction = ataClone.TextAction;
      _nOffset = ataClone.Offset;
    }

    public Rule_AddTextAction.Action TextAction
    {
      get { return _actTextAction; }
    }

    public int Offset
    {
      get { return _nOffset; }
    }

    /// <summary>
    /// AddFront is at the start when the offset is 0 or less, and AddEnd when the offset reaches
    /// the length, such as offset 6 on "abcdef". Any other action keeps int.MinValue and reports
    /// true. nInsLength is not used.
    /// </summary>
    public bool IsAtStart(string strSource, int nInsLength)
    {
      int nOffset = int.MinValue;

      switch (_actTextAction)
      {
      case Rule_AddTextAction.Action.AddFront: nOffset = _nOffset; break;
      case Rule_AddTextAction.Action.AddEnd: nOffset = strSource.Length - _nOffset; break;
      }

      return nOffset <= 0;
    }

    /// <summary>
    /// This reduces to "offset &gt;= length" for AddFront and "offset &lt;= 0" for AddEnd; any
    /// other action keeps int.MaxValue and reports true.
    /// </summary>
    public bool IsAtEnd(string strSource, int nInsLength)
    {
      int nOffset = int.MaxValue;

      switch (_actTextAction)
      {
      case Rule_AddTextAction.Action.AddFront: nOffset = _nOffset + nInsLength; break;
      case Rule_AddTextAction.Action.AddEnd: nOffset = strSource.Length + nInsLength - _nOffset; break;
      }

      return nOffset >= (strSource.Length + nInsLength);
    }

    public string Process(string strSource, string strInsert)
    {
      string strResult = string.Empty;

      // The offset is clamped to the range 0 to length, so offset 10 on "abc" acts as 3 and a
      // negative offset acts as 0.
      int nOffset = _nOffset;
      nOffset = Math.Min(nOffset, strSource.Length);
      nOffset = Math.Max(nOffset, 0);

      switch (_actTextAction)
      {
      // With "abcdef" and offset 2, AddFront gives "ab" + insert + "cdef", while AddEnd gives
      // "abcd" + insert + "ef".
      case Rule_AddTextAction.Action.AddFront:
        strResult = strSource.Substring(0, nOffset) + strInsert + strSource.Substring(nOffset, strSource.Length - nOffset);
        break;
      case Rule_AddTextAction.Action.AddEnd:
        strResult = strSource.Substring(0, strSource.Length - nOffset) + strInsert + strSource.Substring(strSource.Length - nOffset, nOffset);
        break;
      case Rule_AddTextAction.Action.Replace:
        strResult = strInsert;
        break;
      }

      return strResult;
    }
  }
}
