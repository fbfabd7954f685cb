/*
 * Parses a column reference into a disposition, a trimmed text and a number. ProcessName resets
 * the state and feeds each character to the handler held in _processState. ProcessDisposition
 * skips leading whitespace and lets the first other character choose the disposition, then hands
 * over to ProcessName, which keeps only the characters that disposition allows. The text collected
 * in _sbBuffer is trimmed on the right and parsed as the number, and the buffer is emptied for the
 * next call.
 */
using System.Text;

namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public class ColumnNameParser
  {
    public ColumnNameParser()
    {
    }

    public DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition ColumnDisposition => this._columnDisposition;

    public string ColumnName => this._columnName;

    public int ColumnNumber => this._columnIndex;

    /// <summary>
    /// Each call starts from scratch, so one instance can parse many strings in turn but not two at
    /// once.
    /// </summary>
    public bool ProcessName(string strSource)
    {
      this._processState = new ColumnNameParser.ProcessCharDelegate(this.ProcessDisposition);
      this._columnDisposition = DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.Unknown;
      this._columnName = string.Empty;
      this._columnIndex = -1;
      if (string.IsNullOrEmpty(strSource))
        return false;
      int index = 0;
      for (int length = strSource.Length; index < length; ++index)
      {
        char cProcess = strSource[index];
        // Neither handler returns true, so the whole string is always read.
        if (this._processState(cProcess))
          break;
      }
      this._columnName = this.BufferClose();
      // A result with no kept characters, such as a whitespace-only string or a lone '#', becomes
      // OffsetPlus with number 0; otherwise int.TryParse turns the text into ColumnNumber and
      // leaves 0 for non-numeric text such as a plain name.
      if (string.IsNullOrEmpty(this._columnName))
      {
        this._columnDisposition = DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.OffsetPlus;
        this._columnName = string.Empty;
        this._columnIndex = 0;
      }
      else
        int.TryParse(this._columnName, out this._columnIndex);
      // For non-empty input this is always true, since any non-whitespace character sets a
      // disposition and an all-whitespace string falls into OffsetPlus above; for example "-3"
      // gives OffsetMinus, text "3" and number 3, with the sign held only in the disposition.
      return this._columnDisposition != DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.Unknown;
    }

    /// <summary>
    /// The markers '#', '+', '-' and '$' are consumed, while any other character becomes the first
    /// character of a Name.
    /// </summary>
    private bool ProcessDisposition(char cProcess)
    {
      if (char.IsWhiteSpace(cProcess))
        return false;
      switch (cProcess)
      {
        case '#':
          this._columnDisposition = DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.Index;
          this._processState = new ColumnNameParser.ProcessCharDelegate(this.ProcessName);
          break;
        case '+':
          this._columnDisposition = DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.OffsetPlus;
          this._processState = new ColumnNameParser.ProcessCharDelegate(this.ProcessName);
          break;
        case '-':
          this._columnDisposition = DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.OffsetMinus;
          this._processState = new ColumnNameParser.ProcessCharDelegate(this.ProcessName);
          break;
        case '$':
          this._columnDisposition = DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.Selector;
          this._processState = new ColumnNameParser.ProcessCharDelegate(this.ProcessName);
          break;
        default:
          this._sbBuffer.Append(cProcess);
          this._columnDisposition = DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.Name;
          this._processState = new ColumnNameParser.ProcessCharDelegate(this.ProcessName);
          break;
      }
      return false;
    }

    private bool ProcessName(char cProcess)
    {
      // Name keeps every character, inner spaces included; Index and the offsets keep only digits
      // and Selector only letters and digits, silently dropping the rest, so "#1a2" gives text
      // "12" and number 12.
      switch (this._columnDisposition)
      {
        case DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.Name:
          this._sbBuffer.Append(cProcess);
          break;
        case DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.Index:
        case DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.OffsetMinus:
        case DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.OffsetPlus:
          if (char.IsDigit(cProcess))
          {
            this._sbBuffer.Append(cProcess);
            break;
          }
          break;
        case DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition.Selector:
          if (char.IsLetterOrDigit(cProcess))
          {
            this._sbBuffer.Append(cProcess);
            break;
          }
          break;
      }
      return false;
    }

    /// <summary>
    /// Trailing whitespace is trimmed before the text is taken, which matters for Name, where
    /// spaces are kept; the buffer is cleared in every case.
    /// </summary>
    private string BufferClose()
    {
      string str = string.Empty;
      if (this._sbBuffer.Length > 0)
      {
        WelmeLio.Core.Text.Extensions.StringBuilderExtensions.RTrim(this._sbBuffer);
        str = this._sbBuffer.ToString();
      }
      this._sbBuffer.Length = 0;
      return str;
    }

    private readonly StringBuilder _sbBuffer = new StringBuilder();
    private string _columnName = string.Empty;
    private int _columnIndex = -1;
    /// <summary>
    /// Handler for the next character; it switches from ProcessDisposition to ProcessName after the
    /// first non-whitespace character.
    /// </summary>
    private ColumnNameParser.ProcessCharDelegate _processState;
    private DataApp.Shared.Engine.Helper.ColumnNameParser.Disposition _columnDisposition;

    /// <summary>
    /// Returning true would stop the scan in ProcessName early.
    /// </summary>
    private delegate bool ProcessCharDelegate(char cProcess);

    /********************************************************************************************/

    public enum Disposition
    {
      Unknown,
      Name,
      Index,
      OffsetMinus,
      OffsetPlus,
      Selector
    }
  }

  /********************************************************************************************/
}
