/*
 * Stores the settings of a cell operation that reverses text: either the whole value, or a span
 * set by Offset and Length under the Front or End action. Offset and Length are clamped to zero or
 * more. Changes go through SetAndNotifyChanging, and setters whose value affects CanExecute or the
 * derived UseOffsetLength also refresh those. Clone copies the rule through a private constructor,
 * and CreateProcessor hands this rule to the matching processor.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
  public class RuleOperationCell_TextReverse : RuleOperationCell_Base
  {
    #region - - Constructors - - - - - - - - - - - - - - - - - - - - - - - - - - 

    public RuleOperationCell_TextReverse()
    {
    }

    /// <summary>
    /// Copies fields directly and bypasses notifications; the source values were already clamped by
    /// the source rule's own setters.
    /// </summary>
    private RuleOperationCell_TextReverse(RuleOperationCell_TextReverse ruleCopy)
      : base(ruleCopy)
    {
      _reverseAction = ruleCopy.Action;
      _nOffset = ruleCopy.Offset;
      _nLength = ruleCopy.Length;
    }

    #endregion - - Constructors - - - - - - - - - - - - - - - - - - - - - - - - - 

    #region - - Names and Categories - - - - - - - - - - - - - - - - - - - - - - 

    [XmlIgnore]
    public override RuleTypeOperatorCell RuleType { get { return RuleTypeOperatorCell.TextReverse; } }

    [XmlIgnore]
    public override string TypeName { get { return "Reverse Text"; } }

    #endregion - - Names and Categories - - - - - - - - - - - - - - - - - - - - - 

    #region - - Properties - - - - - - - - - - - - - - - - - - - - - - - - - - - 

    public enum ReverseAction
    {
      All,
      Front,
      End
    }

    private ReverseAction _reverseAction;
    public ReverseAction Action
    {
      get { return _reverseAction; }

      set
      {
        // UseOffsetLength derives from Action, and CanExecute reads Action, so both need a refresh
        // when the action changes.
        if (this.SetAndNotifyChanging(ref _reverseAction, value, "Action", NotifyChanging))
        {
          RaisePropertyChanged("UseOffsetLength");
          RefreshExecutable();
        }
      }
    }

    private int _nOffset;
    public int Offset
    {
      get { return _nOffset; }

      set
      {
        // Negative input is stored as 0, so -3 becomes 0. Offset plays no part in CanExecute, so
        // no refresh follows.
        value = Math.Max(0, value);

        this.SetAndNotifyChanging(ref _nOffset, value, "Offset", NotifyChanging);
      }
    }

    private int _nLength;
    public int Length
    {
      get { return _nLength; }

      set
      {
        // Clamped the same way; this setter does refresh, because CanExecute needs Length above 0
        // for Front and End.
        value = Math.Max(0, value);

        if (this.SetAndNotifyChanging(ref _nLength, value, "Length", NotifyChanging))
          RefreshExecutable();
      }
    }

    /// <summary>
    /// False only for All, the one action where Offset and Length are not needed.
    /// </summary>
    public bool UseOffsetLength
    {
      get { return _reverseAction != ReverseAction.All; }
    }

    #endregion - - Properties - - - - - - - - - - - - - - - - - - - - - - - - - -

    #region - - Core - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - 

    public override bool CanExecute()
    {
      // All always passes this check; Front or End with a Length of 0 fails it.
      return base.CanExecute() && (_reverseAction == ReverseAction.All || _nLength > 0);
    }

    public override object Clone()
    {
      return new RuleOperationCell_TextReverse(this);
    }

    public override Processor_Base CreateProcessor()
    {
      return new ProcessorOperationCell_TextReverse(this);
    }

    #endregion - - Core - - - - - - - - - - - - - - - - - - - - - - - - - - - - 
  }
}
