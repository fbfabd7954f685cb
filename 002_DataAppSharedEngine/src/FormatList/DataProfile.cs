/*
 * Describes one delimited-text format: its quote strings, separator, escape character and header
 * handling, plus whether it is offered for the clipboard, for files, and for which comma-separated
 * extensions. Setters raise change notifications, including for derived properties such as IsValid
 * and DisplayName, so bound views refresh. A profile can belong to one DataProfileCollection,
 * which sets its owner and its ordinal. The ordinal lets the ClipboardDefault setter ask the owner
 * to clear that flag on the other profiles. Names pass through DataProfileHelper.CleanName; they
 * are trimmed when a profile is built but not when Name is set.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using DataApp.Shared.Engine.FormatList.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Serialisation.JSON.Output;
using JSONSerialisation = WelmeLio.Core.Text.Serialisation.JSON.JSON;

namespace DataApp.Shared.Engine.FormatList
{
  public class DataProfile : NotificationObject, IDelimeterDescriptor
  {
    #region Property Backing Fields
    private DataProfileCollection _formatCollection;
    private string _strName = string.Empty;
    private string _strFieldOpen;
    private string _strFieldClose;
    private string _strFieldSeparate;
    private string _strEscapeCharacter;
    private bool _alwaysSurround;
    private bool _firstRowHeader;
    private bool _clipboardEnable;
    private bool _clipboardDefault;
    private bool _clipboardIncludeHeader;
    private bool _fileEnable;
    private string _fileExtensions;
    private bool _fileAssociate;
    /// <summary>
    /// Position in the owning collection, kept up to date by that collection; it is -1 until
    /// assigned and again after the owner changes.
    /// </summary>
    private int _nOrdinal = -1;
    #endregion

    /// <summary>
    /// Leaves the name empty, every other string setting null and the ordinal at -1.
    /// </summary>
    private DataProfile()
    {
    }

    public DataProfile(string strName)
    {
      _strName = _CleanNameCheck(strName, true);
    }

    internal DataProfile(string strName, DataProfile colCopy) : this(colCopy)
    {
      _strName = _CleanNameCheck(strName, true);
    }

    /// <summary>
    /// Copies all settings and the ordinal but not the owner; the copy's name is cleaned and
    /// trimmed again.
    /// </summary>
    internal DataProfile(DataProfile colCopy)
    {
      _strName = _CleanNameCheck(colCopy._strName, true);
      _strFieldOpen = colCopy._strFieldOpen;
      _strFieldClose = colCopy._strFieldClose;
      _strFieldSeparate = colCopy._strFieldSeparate;
      _strEscapeCharacter = colCopy._strEscapeCharacter;
      _alwaysSurround = colCopy._alwaysSurround;
      _firstRowHeader = colCopy._firstRowHeader;
      _clipboardEnable = colCopy._clipboardEnable;
      _clipboardDefault = colCopy._clipboardDefault;
      _clipboardIncludeHeader = colCopy._clipboardIncludeHeader;
      _fileEnable = colCopy._fileEnable;
      _fileExtensions = colCopy._fileExtensions;
      _fileAssociate = colCopy._fileAssociate;
      _nOrdinal = colCopy._nOrdinal;
    }

    internal DataProfileCollection Owner => _formatCollection;

    public string Name
    {
      get { return _strName; }
      set
      {
        // Cleans without trimming, so a name being typed can keep a trailing space; for example
        // "Tab  Sep " becomes "Tab Sep ".
        value = _CleanNameCheck(value, false);
        if (SetAndNotify(ref _strName, value)) {
          RaisePropertyChanged(nameof(IsValid));
          RaisePropertyChanged(nameof(DisplayName));
        }
      }
    }

    [XmlIgnore]
    public string DisplayName => _MakeEditName();

    [XmlIgnore]
    public string DisplayNameFile => _MakeDisplayNameFile();

    [XmlIgnore]
    public string DisplayNameClipboard => _MakeDisplayNameClipboard();

    public string FieldOpen
    {
      get { return _strFieldOpen; }
      set { SetAndNotify(ref _strFieldOpen, value); }
    }

    public string FieldClose
    {
      get { return _strFieldClose; }
      set { SetAndNotify(ref _strFieldClose, value); }
    }

    public string FieldSeparate
    {
      get { return _strFieldSeparate; }
      set {
        if (SetAndNotify(ref _strFieldSeparate, value))
          RaisePropertyChanged(nameof(IsValid));
      }
    }

    public string EscapeCharacter
    {
      get { return _strEscapeCharacter; }
      set { SetAndNotify(ref _strEscapeCharacter, value); }
    }

    public bool AlwaysSurround
    {
      get { return _alwaysSurround; }
      set { SetAndNotify(ref _alwaysSurround, value); }
    }

    public bool FirstRowHeader
    {
      get { return _firstRowHeader; }
      set {
        if (SetAndNotify(ref _firstRowHeader, value))
          RaisePropertyChanged(nameof(DisplayName));
      }
    }

    public bool ClipboardEnable
    {
      get { return _clipboardEnable; }
      set {
        if (SetAndNotify(ref _clipboardEnable, value))
          RaisePropertyChanged(nameof(IsValid));
      }
    }

    public bool ClipboardDefault
    {
      get { return _clipboardDefault; }
      set {
        // Setting this to true clears the flag on every other profile in the owning collection,
        // so at most one default is kept.
        if (SetAndNotify(ref _clipboardDefault, value) && value)
          _CheckDefault();
      }
    }

    public bool ClipboardIncludeHeader
    {
      get { return _clipboardIncludeHeader; }
      set {
        if (SetAndNotify(ref _clipboardIncludeHeader, value))
          RaisePropertyChanged(nameof(DisplayName));
      }
    }

    public bool FileEnable
    {
      get { return _fileEnable; }
      set {
        if (SetAndNotify(ref _fileEnable, value))
          RaisePropertyChanged(nameof(IsValid));
      }
    }

    public string FileExtensions
    {
      get { return _fileExtensions; }
      set { SetAndNotify(ref _fileExtensions, value); }
    }

    public bool FileAssociate
    {
      get { return _fileAssociate; }
      set { SetAndNotify(ref _fileAssociate, value); }
    }

    [XmlIgnore]
    public int Ordinal
    {
      get { return _nOrdinal; }
      internal set { _nOrdinal = value; }
    }

    /// <summary>
    /// For example, the built-in "Text Only" profile is valid through ClipboardEnable alone, even
    /// though its FileEnable is false.
    /// </summary>
    [XmlIgnore]
    public InvertableBool IsValid
    {
      get {
        // At least one enabled 
        if (_clipboardEnable == false && _fileEnable == false)
          return false;
        // Must have a name
        if (string.IsNullOrEmpty(_strName))
          return false;
        return true;
      }
    }

    public DataProfile Clone() => new DataProfile(this);

    /// <summary>
    /// Restores tab-separated defaults with headers and clipboard use on. The name, owner and
    /// ordinal are left as they are, and the fields are written directly, so no change
    /// notifications are raised.
    /// </summary>
    public void Reset()
    {
      _strFieldOpen = string.Empty;
      _strFieldClose = string.Empty;
      _strFieldSeparate = "\t";
      _strEscapeCharacter = string.Empty;
      _alwaysSurround = false;
      _firstRowHeader = true;
      _clipboardEnable = true;
      _clipboardDefault = false;
      _clipboardIncludeHeader = true;
      _fileEnable = false;
      _fileExtensions = string.Empty;
      _fileAssociate = false;
    }

    /// <summary>
    /// Compares each listed extension ignoring case, so "CSV" matches a list holding "csv". A null
    /// or empty argument matches nothing, because the split drops empty entries.
    /// </summary>
    public bool HasExtension(string strExtension)
    {
      foreach (string strExtCheck in this.GetExtensions()) {
        if (string.Equals(strExtension, strExtCheck, System.StringComparison.OrdinalIgnoreCase))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Splits lazily on commas and drops empty pieces without trimming. For example, "tsv,tab"
    /// yields "tsv" and "tab", ",csv," yields only "csv", and null or empty yields nothing.
    /// </summary>
    public IEnumerable<string> GetExtensions()
    {
      if (!string.IsNullOrEmpty(_fileExtensions)) {
        foreach (string strExtension in _fileExtensions.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
          yield return strExtension;
        }
      }
    }

    public override string ToString() => Name;

    /// <summary>
    /// Resets the ordinal only when the owner actually changes, leaving the new collection to
    /// number the profile; setting the same owner again keeps the ordinal.
    /// </summary>
    internal void SetOwner(DataProfileCollection value)
    {
      if (!object.Equals(_formatCollection, value)) {
        _formatCollection = value;
        _nOrdinal = -1;
      }
    }

    #region Private Operations

    /// <summary>
    /// For example, "Text File" with FirstRowHeader false gives "Text File (no header)"; with it
    /// true, the result is just the name.
    /// </summary>
    private string _MakeDisplayNameFile()
    {
      System.Text.StringBuilder sbName = new System.Text.StringBuilder();

      sbName.Append(_strName);
      if (!_firstRowHeader)
        sbName.Append(" (no header)");
      return sbName.ToString();
    }

    private string _MakeDisplayNameClipboard()
    {
      System.Text.StringBuilder sbName = new System.Text.StringBuilder();

      sbName.Append(_strName);
      if (!_clipboardIncludeHeader)
        sbName.Append(" (no header)");
      return sbName.ToString();
    }

    /// <summary>
    /// Shows which outputs carry a header. Both flags give "Name (head: file, clipboard)", only the
    /// clipboard flag gives "Name (head: clipboard)", and neither gives "Name (head: none)".
    /// </summary>
    private string _MakeEditName()
    {
      System.Text.StringBuilder sbName = new System.Text.StringBuilder();

      sbName.Append(_strName);
      sbName.Append(" (head: ");
      if (_firstRowHeader || _clipboardIncludeHeader) {
        if (_firstRowHeader) {
          sbName.Append("file");
        }
        if (_clipboardIncludeHeader) {
          if (_firstRowHeader) {
            sbName.Append(", ");
          }
          sbName.Append("clipboard");
        }
      }
      else {
        sbName.Append("none");
      }
      sbName.Append(")");
      return sbName.ToString();
    }

    /// <summary>
    /// Passes this profile's ordinal so that CheckDefault skips it; a profile with no owner clears
    /// nothing.
    /// </summary>
    private void _CheckDefault()
    {
      if (_formatCollection == null)
        return;

      _formatCollection.CheckDefault(_nOrdinal);
    }

    /// <summary>
    /// When final is true the name is also trimmed; both paths collapse whitespace and cap the
    /// length at 256 characters.
    /// </summary>
    private string _CleanNameCheck(string newName, bool final)
    {
      newName = Helper.DataProfileHelper.CleanName(newName, final);
      return newName;
    }

    #endregion
  }
}
