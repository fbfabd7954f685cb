/*
 * Links each engine configuration type to the editor view model that edits it. A static mapper is
 * filled once with eight configuration/view-model pairs (CSV, JSON, XML, HTML, Markdown, Token,
 * fixed width and SQL). CreateEditorViewModel then passes the given configuration and the
 * requested types to that mapper, which builds the view model. Callers need no setup, because the
 * runtime runs the static constructor before the first call reaches the mapper.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;
using WelmeLio.Core.MVVM.Mapper;


namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Mapper
{
    /// <summary>
    /// Mapping-class for mapping objects to various viewmodels
    /// </summary>
    public static class ConfigViewMapper
    {
        /// <summary>
        /// Type-to-Type mapper
        /// </summary>
        private static readonly TypeToConstructorMapper s_objectMapEditor;

        /// <summary>
        /// Static constructor
        /// </summary>
        static ConfigViewMapper()
        {
            // Each Register call pairs one configuration type with one view-model type, so
            // supporting a new format means adding one line here.
            s_objectMapEditor = new TypeToConstructorMapper();
            s_objectMapEditor.Register<ConfigurationCSV, ConfigEditorCSVModel>();
            s_objectMapEditor.Register<ConfigurationJSON, ConfigEditorJSONModel>();
            s_objectMapEditor.Register<ConfigurationXML, ConfigEditorXMLModel>();
            s_objectMapEditor.Register<ConfigurationHTML, ConfigEditorHTMLModel>();
            s_objectMapEditor.Register<ConfigurationMarkdown, ConfigEditorMarkdownModel>();
            s_objectMapEditor.Register<ConfigurationToken, ConfigEditorTokenModel>();
            s_objectMapEditor.Register<ConfigurationFixedWidth, ConfigEditorFixedWidthModel>();
            s_objectMapEditor.Register<ConfigurationSQL, ConfigEditorSQLModel>();
        }

        #region Editor

        /// <summary>
        /// Create the editor ViewModel registered for the type of the given configuration
        /// </summary>
        public static TViewModel CreateEditorViewModel<TRule, TViewModel>(TRule tRule)
        {
            // The lookup depends only on the registrations made in the static constructor; nothing
            // else changes the mapper.
            return s_objectMapEditor.Create<TRule, TViewModel>(tRule);
        }

        #endregion
    }
}
