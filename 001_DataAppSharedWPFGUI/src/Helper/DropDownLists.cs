/*
 * Supplies fixed label-and-value pairs for the drop-down lists: text encodings, data and row
 * delimiters, CSV quote modes and line-break formats. Each method is an iterator that yields new
 * ListEntry objects in a fixed order every time it is enumerated, with the display label first and
 * the stored value second. The position of an entry sets its place in the list, and several lists
 * rely on matching positions or shared values.
 */
using System.Collections.Generic;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.WPFGUI.Helper;

/// <summary>
/// Helper for accessing lists
/// </summary>
public static class DropDownLists
{
    /// <summary>
    /// Retrieve a list of encodings
    /// </summary>
    /// <param name="includeSpecific"></param>
    /// <returns></returns>
    public static IEnumerable<ListEntry<TextFileEncoding.EncodingSupported>> GetTextFileEncoding(bool includeSpecific = true)
    {
        // Encodings are yielded in the order the list shows them, so UTF-8 without a BOM appears
        // before UTF-7 and before UTF-8 with a BOM.
        yield return new ListEntry<TextFileEncoding.EncodingSupported>("ASCII (7 bit)", TextFileEncoding.EncodingSupported.ENC_7_Bit_ASCII);
        yield return new ListEntry<TextFileEncoding.EncodingSupported>("ANSI (8 bit - local code page)", TextFileEncoding.EncodingSupported.ENC_8_Bit_Ansi_LCP);
        yield return new ListEntry<TextFileEncoding.EncodingSupported>("UTF-8 (No BOM)", TextFileEncoding.EncodingSupported.Ecn_UTF8_noBOM);
        yield return new ListEntry<TextFileEncoding.EncodingSupported>("UTF-7", TextFileEncoding.EncodingSupported.ENC_UTF7);
        yield return new ListEntry<TextFileEncoding.EncodingSupported>("UTF-8", TextFileEncoding.EncodingSupported.Enc_UTF8);
        yield return new ListEntry<TextFileEncoding.EncodingSupported>("UTF-16 (Little Endian)", TextFileEncoding.EncodingSupported.ENC_UTF16_LittleEndian);
        yield return new ListEntry<TextFileEncoding.EncodingSupported>("UTF-16 (Big Endian)", TextFileEncoding.EncodingSupported.ENC_UTF16_BigEndian);
        yield return new ListEntry<TextFileEncoding.EncodingSupported>("UTF-32 (Little Endian)", TextFileEncoding.EncodingSupported.ENC_UTF32_LittleEndian);
        yield return new ListEntry<TextFileEncoding.EncodingSupported>("UTF-32 (Big Endian)", TextFileEncoding.EncodingSupported.ENC_UTF32_BigEndian);

        // Because includeSpecific defaults to true, callers get ten entries unless they pass
        // false, which gives nine and leaves out the Specific choice.
        if (includeSpecific == true)
            yield return new ListEntry<TextFileEncoding.EncodingSupported>("Specific", TextFileEncoding.EncodingSupported.Enc_SpecificBigEndian);
    }

    #region Data Delimiters
    /// <summary>
    /// Retrieve a list of delimiter open options
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<ListEntry<string>> GetDelimetersOpen()
    {
        // Every delimiter list maps "None" to an empty string, so a caller can detect "no
        // delimiter" with an empty-string check rather than by comparing labels.
        yield return new ListEntry<string>("None", string.Empty);
        yield return new ListEntry<string>("Quote (\"-\")", "\"");
        yield return new ListEntry<string>("Single Quote ('-')", "\'");
        // The open and close lists pair by position, so the fourth to sixth entries of each hold
        // the matching bracket characters, named by the same label in both lists. Reordering one
        // list without the other would break that pairing.
        yield return new ListEntry<string>("Bracket ((-))", "\u0028");
        yield return new ListEntry<string>("Square Bracket ([-])", "\u005b");
        yield return new ListEntry<string>("Curly Bracket ({-})", "\u007b");
    }

    /// <summary>
    /// Retrieve a list of delimiter close options
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<ListEntry<string>> GetDelimetersClose()
    {
        yield return new ListEntry<string>("None", string.Empty);
        yield return new ListEntry<string>("Quote (\"-\")", "\"");
        yield return new ListEntry<string>("Single Quote ('-')", "\'");
        yield return new ListEntry<string>("Bracket ((-))", "\u0029");
        yield return new ListEntry<string>("Square Bracket ([-])", "\u005d");
        yield return new ListEntry<string>("Curly Bracket ({-})", "\u007d");
    }

    /// <summary>
    /// Retrieve a list of delimiter seperator options
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<ListEntry<string>> GetDelimetersSeperate()
    {
        yield return new ListEntry<string>("None", string.Empty);
        // Tab and Space are stored as the word tokens "Tab" and "Spc", not as the characters
        // themselves. Whatever reads this value must map those tokens back to characters.
        yield return new ListEntry<string>("Tab", "Tab");
        yield return new ListEntry<string>("Space", "Spc");
        yield return new ListEntry<string>("Comma (,)", ",");
        yield return new ListEntry<string>("Semicolon (;)", ";");
        yield return new ListEntry<string>("Colon (:)", ":");
        yield return new ListEntry<string>("Pipe (|)", "|");
    }
    /// <summary>
    /// Escape codes
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<ListEntry<string>> GetDelimetersEscape()
    {
        yield return new ListEntry<string>("None", string.Empty);
        // Verbatim strings keep the backslash as a single character in both the label and the
        // stored value.
        yield return new ListEntry<string>(@"Back Slash (\)", @"\");
        yield return new ListEntry<string>(@"Forward Slash (/)", @"/");
        yield return new ListEntry<string>("Caret (^)", "^");
        yield return new ListEntry<string>("Tilde (~)", "~");
    }
    #endregion

    #region Table Delimiters
    /// <summary>
    /// Row delimiter openings
    /// </summary>
    public static IEnumerable<ListEntry<string>> GetRowOpen()
    {
        // The row open and row close lists hold identical entries, so the same markers are offered
        // at both ends of a row.
        yield return new ListEntry<string>("None", string.Empty);
        yield return new ListEntry<string>("Pipe (|)", "|");
        yield return new ListEntry<string>("Hash (#)", "#");
    }

    /// <summary>
    /// Row delimiter close
    /// </summary>
    public static IEnumerable<ListEntry<string>> GetRowClose()
    {
        yield return new ListEntry<string>("None", string.Empty);
        yield return new ListEntry<string>("Pipe (|)", "|");
        yield return new ListEntry<string>("Hash (#)", "#");
    }

    /// <summary>
    /// Row delimiter seperator 
    /// </summary>
    public static IEnumerable<ListEntry<string>> GetRowSeperate()
    {
        yield return new ListEntry<string>("None", string.Empty);
        // Unlike the data separator list, Space here is stored as a literal space character, not
        // as a token.
        yield return new ListEntry<string>("Space", " ");
        yield return new ListEntry<string>("Pipe (|)", "|");
        yield return new ListEntry<string>("Hash (#)", "#");
    }
    #endregion

    #region CSV Options
    /// <summary>
    /// CSV Quote mode options
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<ListEntry<CSVQuoteMode>> GetQuoteModes()
    {
        // Only the labels differ from the enum names. "Always (non-empty)" maps to AlwaysNotEmpty,
        // which sits between AsNeeded and Always.
        yield return new ListEntry<CSVQuoteMode>("Never", CSVQuoteMode.Never);
        yield return new ListEntry<CSVQuoteMode>("As needed", CSVQuoteMode.AsNeeded);
        yield return new ListEntry<CSVQuoteMode>("Always (non-empty)", CSVQuoteMode.AlwaysNotEmpty);
        yield return new ListEntry<CSVQuoteMode>("Always", CSVQuoteMode.Always);
    }
    #endregion

    #region Miscellaneous
    /// <summary>
    /// Return a list of supported line formats
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<ListEntry<LineBreak.Format>> GetLineSeperators()
    {
        // CRLF is yielded first, so it is the first item shown in the line-separator list.
        yield return new ListEntry<LineBreak.Format>("Carriage Return/New Line", LineBreak.Format.CRLF);
        yield return new ListEntry<LineBreak.Format>("New Line", LineBreak.Format.NewLine);
        yield return new ListEntry<LineBreak.Format>("Carriage Return", LineBreak.Format.Return);
    }
    #endregion
}
