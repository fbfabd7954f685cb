/*
 * Holds an ordered, change-counted list of data profiles that are looked up by name ignoring case,
 * and loads or saves that list as UTF-8 JSON. Collection events keep each profile's ordinal equal
 * to its index and attach a property handler. Added items also get this collection as their owner,
 * which lets a profile's ClipboardDefault setter call CheckDefault to clear the flag everywhere
 * else. The Add methods either take the name as given or pick a free one by appending a number.
 * Copies are made through DataProfile's copy constructor, so no profile instance is shared with a
 * source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JSONSerialisation = WelmeLio.Core.Text.Serialisation.JSON.JSON;
using DataApp.Shared.Engine.FormatList.Helper;
using WelmeLio.Core.Collections;
using WelmeLio.Core.Collections.Events;
using System.IO;

namespace DataApp.Shared.Engine.FormatList
{
  public class DataProfileCollection : SyncableIndexedNotify<DataProfile>
  {
    private const int BUFFER_SIZE = 16384;

    public DataProfileCollection() : base()
    {
    }

    private DataProfileCollection(IEnumerable<DataProfile> enumItems) : base(enumItems)
    {
    }

    /// <summary>
    /// Adds a fresh copy of each profile, so editing the clone leaves the source untouched.
    /// </summary>
    private DataProfileCollection(DataProfileCollection ccCopy)
    {
      foreach (DataProfile formatDesc in ccCopy) {
        var formatNew = new DataProfile(formatDesc);
        base.Add(formatNew);
      }
    }

    /// <summary>
    /// Returns the first profile whose name matches ignoring case, or null when none does.
    /// </summary>
    public DataProfile this[string strName]
    {
      get {
        int nIndex = _FindByName(strName);
        if (nIndex != -1)
          return base[nIndex];
        return null;
      }
    }


    /// <summary>
    /// Takes the name as given, so a duplicate name is allowed; name lookups then return the
    /// earlier profile.
    /// </summary>
    public DataProfile Add(string strName)
    {
      var data = new DataProfile(strName);
      base.Add(data);
      return data;
    }

    public DataProfile AddNextName(string strName)
    {
      var data = new DataProfile(_FindNextName(strName));
      base.Add(data);
      return data;
    }

    public DataProfile AddNextName(string strName, DataProfile formatCopy)
    {
      var data = new DataProfile(_FindNextName(strName), formatCopy);
      base.Add(data);
      return data;
    }

    /// <summary>
    /// Puts a copy of the profile in place of the first profile with the same name, or adds the
    /// copy when no profile has that name.
    /// </summary>
    public DataProfile Replace(DataProfile formatCopy)
    {
      var data = new DataProfile(formatCopy);
      int nIndex = _FindByName(formatCopy.Name);
      if (nIndex == -1) {
        base.Add(data);
      }
      else {
        // Removing first clears the old profile's owner and shifts the later ordinals; the insert
        // then renumbers from this index.
        base.RemoveAt(nIndex);
        base.Insert(nIndex, data);
      }
      return data;
    }

    public DataProfile InsertNextName(int index, string strName)
    {
      var data = new DataProfile(_FindNextName(strName));
      base.Insert(index, data);
      return data;
    }

    public DataProfile InsertNextName(int index, string strName, DataProfile formatCopy)
    {
      var data = new DataProfile(_FindNextName(strName), formatCopy);
      base.Insert(index, data);
      return data;
    }

    /// <summary>
    /// Clears first and then adds copies, so the collection holds none of the caller's instances.
    /// </summary>
    public void SetFromCopy(IEnumerable<DataProfile> enumCopy)
    {
      base.Clear();
      foreach (DataProfile format in enumCopy) {
        base.Add(new DataProfile(format));
      }
    }

    public bool HasChanged() => base.ChangeCount > 0;

    public bool ResetChanged() => base.ChangeCountReset() > 0;

    public bool Contains(string strName) => _FindByName(strName) != -1;

    private int _FindByName(string strName)
    {
      for (int nIndex = 0; nIndex < base.Count; nIndex++) {
        if (string.Compare(strName, this[nIndex].Name, System.StringComparison.OrdinalIgnoreCase) == 0)
          return nIndex;
      }
      return -1;
    }

    public DataProfileCollection Clone() => new DataProfileCollection(this);

    /// <summary>
    /// Uses the implicit bool value of IsValid, which keeps profiles that have a name and at least
    /// one of clipboard or file enabled.
    /// </summary>
    public IEnumerable<DataProfile> ValidSeparatorFormats() => this.Where(item => item.IsValid);

    public void RemoveInvalid() => base.Remove(item => !item.IsValid);

    #region Statics

    public static DataProfileCollection FromFile(string fileName)
    {
      // Opens the file read-only with shared reads and a sequential-scan hint; the reader decodes
      // UTF-8, and the JSON is read as a plain list of profiles before being wrapped in a
      // collection.
      using (Stream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, BUFFER_SIZE, FileOptions.SequentialScan)) {
        using (TextReader input = new StreamReader(file, System.Text.Encoding.UTF8, false, BUFFER_SIZE, true)) {
          var foRead = JSONSerialisation.DecodeFrom<List<DataProfile>>(input);
          return new DataProfileCollection(foRead);
        }
      }
    }

    public static void ToFile(DataProfileCollection dataProfileCollection, string fileName, bool formatted)
    {
      // FileMode.Create overwrites any existing file, and FileShare.None keeps other openers out
      // while writing. The profiles are written as a JSON list, indented when formatted is true.
      using (Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE, FileOptions.SequentialScan)) {
        using (var output = new StreamWriter(file, System.Text.Encoding.UTF8, BUFFER_SIZE, true)) {
          var options = new WelmeLio.Core.Text.Serialisation.JSON.Output.OutputOptions() { UseExtensions = false };
          if (formatted)
            JSONSerialisation.EncodeToFormated(dataProfileCollection.ToList(), output, options);
          else
            JSONSerialisation.EncodeTo(dataProfileCollection.ToList(), output, options);
        }
      }
    }

    #endregion

    #region Internal Operations

    /// <summary>
    /// Clears ClipboardDefault on every profile except the one at the given index; those setters
    /// receive false, so they do not call back here.
    /// </summary>
    internal void CheckDefault(int intSeparatorFormat)
    {
      for (int nIndex = 0; nIndex < this.Count; nIndex++) {
        if (nIndex != intSeparatorFormat)
          this[nIndex].ClipboardDefault = false;
      }
    }

    #endregion

    #region Implementation SyncableIndexNotify

    protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
    {
      switch (changeAction) {
      case CollectionChangeAction.Add:
        // Added items get this collection as owner, which resets their ordinal before the ordinals
        // from the added index onward are rebuilt. An edit of an item's field counts as a change.
        this[intIndex].SetOwner(this);
        this[intIndex].PropertyChanged += Item_PropertyChanged;
        _UpdateOrdinals(intIndex);
        break;
      case CollectionChangeAction.Remove:
        // The removed item is still at its index here, so the items after it get the ordinals
        // they have once it is gone.
        this[intIndex].SetOwner(null);
        this[intIndex].PropertyChanged -= Item_PropertyChanged;
        for (int nIndex = intIndex + 1; nIndex < base.Count; nIndex++)
          base[nIndex].Ordinal = nIndex - 1;
        break;
      case CollectionChangeAction.Clear:
        foreach (DataProfile profile in this)
          profile.PropertyChanged -= Item_PropertyChanged;
        break;
      case CollectionChangeAction.Insert:
        _UpdateOrdinals(intIndex);
        break;
      }
      base.OnCollectionChanged(changeAction, intIndex);
    }

    protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
    {
      if (changeAction == CollectionChangeAction.Move) {
        // Only indices from the lower of the two positions onward can have changed, so renumbering
        // starts there.
        _UpdateOrdinals(Math.Min(intIndex, intOtherIndex));
      }
      base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
    }

    #endregion


    /// <summary>
    /// With the default bTryOrigional, the cleaned name is used if it is free; otherwise a number
    /// from 2 upward is appended, giving "Tab", then "Tab 2", then "Tab 3". When bTryOrigional is
    /// false, numbering starts at 1, giving "Tab 1" even when "Tab" is free. Each check ignores
    /// case.
    /// </summary>
    private string _FindNextName(string strName, bool bTryOrigional = true)
    {
      strName = DataProfileHelper.CleanName(strName, true);
      if (bTryOrigional) {
        string strNewName = strName;
        for (int nAttempt = 2; Contains(strNewName); nAttempt++) {
          strNewName = string.Format("{0} {1}", strName, nAttempt);
        }
        return strNewName;
      }
      else {
        int nAttempt = 1;
        string strNewName = string.Format("{0} {1}", strName, nAttempt++);
        while (Contains(strNewName)) {
          strNewName = string.Format("{0} {1}", strName, nAttempt++);
        }
        return strNewName;
      }
    }

    private void _UpdateOrdinals(int intStart)
    {
      for (int intIndex = intStart; intIndex < base.Count; intIndex++) {
        base[intIndex].Ordinal = intIndex;
      }
    }
  }
}
