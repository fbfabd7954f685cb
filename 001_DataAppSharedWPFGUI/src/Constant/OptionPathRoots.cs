/*
 * Defines six public string constants, each a plain word naming one root of an option path.
 */
namespace DataApp.Shared.WPFGUI.Constant
{
    public class OptionPathRoots
    {
        public const string ApplicationBase = "Application";
        public const string DefaultsBase = "Defaults";
        public const string AdministrationBase = "Administration";
        public const string FileBase = "File";
        public const string ProxyBase = "Proxy";
        public const string Appearance = "Appearance";
    }
}
