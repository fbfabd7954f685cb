/*
 * Defines the string keys under which settings are stored, grouped by area. Most keys are
 * slash-separated paths. Several are composed at compile time from OptionSections constants
 * through constant interpolated strings. Renaming a section constant therefore changes every key
 * built from it, and settings saved under the old path are no longer found. The MRU and pinned
 * list names in OptionSections are single names rather than paths.
 */
namespace DataApp.Shared.WPFGUI.Constant
{
    public class OptionSections
    {
        public const string MRU_LOCATION_SETTING_NAME = "MRUListLocation";
        public const string MRU_DOCUMENT_SETTING_NAME = "MRUListDocument";
        public const string PIN_LOCATION_SETTING_NAME = "PinnedListLocation";
        public const string PIN_DOCUMENT_SETTING_NAME = "PinnedListDocument";

        public const string Defaults = "Defaults";
      
        public const string CellGridMain = "GridMain";
        public const string CellEdit = "EditMain";

        /// <summary>
        /// Matches the '/' that is written literally inside every path below. Changing this
        /// constant does not change those paths.
        /// </summary>
        public const string Seperator = "/";
    }

    public class OptionPathMaintenance
    {
        /// <summary>
        /// Shares the Application prefix with the OptionPathUser keys, so the names must not
        /// collide with them.
        /// </summary>
        public const string CSVEditorMigrated = "Application/CSVEditorMigrated";
    }

    public class OptionPathDefaults
    {
        /// <summary>
        /// Resolves to "Defaults/Encoding".
        /// </summary>
        public const string Encoding = $"{OptionSections.Defaults}/Encoding";
        public const string EncodingSpecific = $"{OptionSections.Defaults}/EncodingSpecific";
        public const string CellSeperator = $"{OptionSections.Defaults}/CellSeperator";
        public const string LineSeperator = $"{OptionSections.Defaults}/LineSeperator";
        public const string AppendExtraLine = $"{OptionSections.Defaults}/AppendExtraLine";

        /// <summary>
        /// The AutoDetectFile and AutoDetectClipboard keys reuse the same leaf names under
        /// different parents. For example, Defaults/AutoDetectFile/Enable and
        /// Defaults/AutoDetectClipboard/Enable are separate settings.
        /// </summary>
        public const string AutoDetectFileEnable = $"{OptionSections.Defaults}/AutoDetectFile/Enable";
        public const string AutoDetectFileUseProfileOpenClose = $"{OptionSections.Defaults}/AutoDetectFile/UseProfileOpenClose";
        public const string AutoDetectFileUseProfileEscape = $"{OptionSections.Defaults}/AutoDetectFile/UseProfileEscape";
        public const string AutoDetectFileExtensions = $"{OptionSections.Defaults}/AutoDetectFile/Extensions";

        public const string AutoDetectClipboardEnable = $"{OptionSections.Defaults}/AutoDetectClipboard/Enable";
        public const string AutoDetectClipboardUseProfileOpenClose = $"{OptionSections.Defaults}/AutoDetectClipboard/UseProfileOpenClose";
        public const string AutoDetectClipboardUseProfileEscape = $"{OptionSections.Defaults}/AutoDetectClipboard/UseProfileEscape";
    }

    public class OptionPathApplication
    {
        /// <summary>
        /// The proxy keys sit at the top level with no section prefix.
        /// </summary>
        public const string UseProxy = "Proxy/Enabled";
        public const string ProxyAddress = "Proxy/Address";
        public const string ProxyPort = "Proxy/Port";
        public const string ProxyBypassLocal = "Proxy/BypassLocal";
    }

    public class OptionPathFile
    {
        /// <summary>
        /// The $ prefix has no placeholders here, so the value is just the literal text.
        /// </summary>
        public const string MaxCellSize = $"File/MaxCellSize";
        public const string PromptFileChange = $"File/PromptFileChange";

        public const string MaxRecentLocations = "File/MaxRecentLocations";
        public const string MaxRecentFiles = "File/MaxRecentFiles";
    }

    public class OptionPathUser
    {
        public const string LastFileOpened = $"Application/LastFileOpened";
        public const string LastFolderOpened = $"Application/LastFolderOpened";
        public const string LastLocation = $"Application/LastLocation";
        public const string LastUtilityOpened = $"Application/LastUtilityOpened";

    }
    
    public class AppearancePath
    {
        public const string WindowMode = $"Appearance/WindowMode";
        public const string ColorMode = $"Appearance/ColorMode";
        public const string ColorTheme = $"Appearance/ColorTheme";
        /// <summary>
        /// These appearance defaults sit under Appearance/Defaults, not under the Defaults section
        /// used by OptionPathDefaults.
        /// </summary>
        public const string MaxColumnWidthPerc = $"Appearance/Defaults/MaxColumnWidthPerc";
        public const string MaxColumnWidthLoadPerc = $"Appearance/Defaults/MaxColumnWidthLoadPerc";
        public const string MaxRowHeightPerc = $"Appearance/Defaults/MaxRowHeightPerc";
        public const string ShowRowNumbers = $"Appearance/Defaults/ShowRowNumbers";
        public const string RowNumberOffset = $"Appearance/Defaults/RowNumberOffset";
        public const string DefaultLineSizeMode = $"Appearance/Defaults/DefaultLineSizeMode";

        /// <summary>
        /// Resolves to Appearance/GridMain/Font. The CellEdit keys below resolve under
        /// Appearance/EditMain.
        /// </summary>
        public const string GridMainFont = $"Appearance/{OptionSections.CellGridMain}/Font";

        public const string CellEditFont = $"Appearance/{OptionSections.CellEdit}/Font";
        public const string ShowEditorLineNumbers = $"Appearance/{OptionSections.CellEdit}/ShowLineNumbers";               
        public const string ShowEditorWhitespace = $"Appearance/{OptionSections.CellEdit}/ShowWhitespace";

    }
}
