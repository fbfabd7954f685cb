/*
 * Stores the settings of a cell operation that replaces text: the text to search for, the text to
 * put in its place, the case, whole-word, whole-cell and accent options, and a search mode of
 * normal, wildcard or regular expression. Setters report changes through SetAndNotifyChanging. The
 * two text properties also refresh executability, because CanExecute depends on them. Clone copies
 * the rule through a private constructor, and CreateProcessor hands this rule to the matching
 * processor.
 */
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
  public class RuleOperationCell_TextReplace : RuleOperationCell_Base
  {
    #region - - Constructors - - - - - - - - - - - - - - - - - - - - - - - - - - 

    public RuleOperationCell_TextReplace()
    {
    }

    /// <summary>
    /// Assigns fields directly instead of going through the setters, so copying raises no change
    /// notifications and no executability refresh.
    /// </summary>
    private RuleOperationCell_TextReplace(RuleOperationCell_TextReplace ruleCopy)
      : base(ruleCopy)
    {
      _strSearchFor = ruleCopy.SearchFor;
      _strReplaceWith = ruleCopy.ReplaceWith;

      _bMatchCase = ruleCopy.MatchCase;
      _bWholeWord = ruleCopy.WholeWord;
      _bWholeCell = ruleCopy.WholeCell;
      _bIgnoreAccents = ruleCopy.IgnoreAccents;

      _soOptions = ruleCopy.SearchType;
    }

    #endregion - - Constructors - - - - - - - - - - - - - - - - - - - - - - - - - 

    #region - - Names and Categories - - - - - - - - - - - - - - - - - - - - - - 

    [XmlIgnore]
    public override RuleTypeOperatorCell RuleType { get { return RuleTypeOperatorCell.TextReplace; } }

    [XmlIgnore]
    public override string TypeName { get { return "Replace Text"; } }

    #endregion - - Names and Categories - - - - - - - - - - - - - - - - - - - - - 

    #region - - Properties - - - - - - - - - - - - - - - - - - - - - - - - - - - 

    /// <summary>
    /// Starts empty, so a new rule fails CanExecute until SearchFor or ReplaceWith gets some text.
    /// </summary>
    private string _strSearchFor = string.Empty;
    public string SearchFor
    {
      get { return _strSearchFor; }

      set
      {
        // The refresh runs only when SetAndNotifyChanging returns true.
        if (this.SetAndNotifyChanging(ref _strSearchFor, value, "SearchFor", NotifyChanging))
          RefreshExecutable();
      }
    }

    private string _strReplaceWith = string.Empty;
    public string ReplaceWith
    {
      get { return _strReplaceWith; }

      set
      {
        if (this.SetAndNotifyChanging(ref _strReplaceWith, value, "ReplaceWith", NotifyChanging))
          RefreshExecutable();
      }
    }

    /// <summary>
    /// This flag and the other option flags do not affect CanExecute, so their setters skip
    /// RefreshExecutable.
    /// </summary>
    private bool _bMatchCase;
    public bool MatchCase
    {
      get { return _bMatchCase; }

      set { this.SetAndNotifyChanging(ref _bMatchCase, value, "MatchCase", NotifyChanging); }
    }

    private bool _bWholeWord;
    public bool WholeWord
    {
      get { return _bWholeWord; }

      set { this.SetAndNotifyChanging(ref _bWholeWord, value, "WholeWord", NotifyChanging); }
    }

    private bool _bWholeCell;
    public bool WholeCell
    {
      get { return _bWholeCell; }

      set { this.SetAndNotifyChanging(ref _bWholeCell, value, "WholeCell", NotifyChanging); }
    }

    private bool _bIgnoreAccents;
    public bool IgnoreAccents
    {
      get { return _bIgnoreAccents; }

      set { this.SetAndNotifyChanging(ref _bIgnoreAccents, value, "IgnoreAccents", NotifyChanging); }
    }

    public enum SearchOptions
    {
      Normal,
      Wildcard,
      Regular_Expression
    }

    private SearchOptions _soOptions;
    public SearchOptions SearchType
    {
      get { return _soOptions; }

      set { this.SetAndNotifyChanging(ref _soOptions, value, "SearchType", NotifyChanging); }
    }

    #endregion - - Properties - - - - - - - - - - - - - - - - - - - - - - - - - -

    #region - - Core - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - 

    /// <summary>
    /// Requires the base conditions plus at least one non-empty text: SearchFor "" with ReplaceWith
    /// "x" passes, while both empty fails.
    /// </summary>
    public override bool CanExecute()
    {
      return base.CanExecute() && (!string.IsNullOrEmpty(_strSearchFor) || !string.IsNullOrEmpty(_strReplaceWith));
    }

    public override object Clone()
    {
      return new RuleOperationCell_TextReplace(this);
    }

    /// <summary>
    /// The processor is built from this rule instance itself.
    /// </summary>
    public override Processor_Base CreateProcessor()
    {
      return new ProcessorOperationCell_TextReplace(this);
    }

    #endregion - - Core - - - - - - - - - - - - - - - - - - - - - - - - - - - - 
  }
}
