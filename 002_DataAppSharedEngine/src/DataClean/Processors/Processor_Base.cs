/*
 * Holds the identity and settings that every data-cleaning processor takes from the rule that
 * built it. It also gives subclasses two empty hooks, Initialise and Finalize, which receive the
 * processor context.
 */
using System;
using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors
{
  public abstract class Processor_Base
  {
    private readonly Guid _guidID;
    private readonly string _strName;
    private readonly bool _logChanges;
    private readonly int _intIndex;

    /// <summary>
    /// The rule's ID, Name, LogChanges and Index are copied into readonly fields here, so changing
    /// the rule afterwards does not alter a processor that already exists.
    /// </summary>
    protected Processor_Base(CleanRule_Base ruleUse)
    {
      _guidID = ruleUse.ID;
      _strName = ruleUse.Name;
      _logChanges = ruleUse.LogChanges;
      _intIndex = ruleUse.Index;
    }

    public Guid ID
    {
      get { return _guidID; }
    }

    public string Name
    {
      get { return _strName; }
    }

    public int Index
    {
      get { return _intIndex; }
    }

    public bool LogChanges
    {
      get { return _logChanges; }
    }

    /// <summary>
    /// Both hooks do nothing here; a subclass overrides only the ones it needs.
    /// </summary>
    public virtual void Initialise(IProcessorContext processorContext)
    {
    }

    public virtual void Finalize(IProcessorContext processorContext)
    {
    }
  }
}
