/*
 * Visual service for the data editing app: ApplyCurrentTheme reads the accent name and colour mode
 * from user settings, settles DarkMode, applies the theme and then replaces the grid colour
 * scheme, while SchemeHighlight lazily builds a highlight scheme once on first read.
 */
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Constant;

using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme.Macro;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme;
using WelmeLio.Core.WPFGUI.Theming.HTMLStyle;

namespace DataApp.Shared.WPFGUI.Services
{
    public class DataEditAppVisualService: DataGearAppVisualService
    {
        private GridSchemeHighlight _gridSchemeHighlight;

        public DataEditAppVisualService() : base()
        {

        }

        public GridSchemeHighlight SchemeHighlight
        {
            get
            {
                // Created on first access and kept for the service's life; theme changes do not
                // rebuild it.
                if (_gridSchemeHighlight == null)
                {
                    _gridSchemeHighlight = GridSchemeHighlight.CreateSchema();
                }
                return _gridSchemeHighlight;
            }
        }

        public HTMLStyleColors CreateHTMLStyleColors()
        {
            // Each call returns a new instance bound to this service.
            return new HTMLStyleColors(this);
        }

        public override void ApplyCurrentTheme()
        {
            IAppFacilitiesService apis = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();
            // Falls back to the "Purple" accent, and to following the system colours, when no
            // setting is stored.
            AccentName = apis.UserSettings.GetValue<string>(AppearancePath.ColorTheme, "Purple");
            // A mode value outside the three cases leaves DarkMode as it was.
            switch (apis.UserSettings.GetValue<WelmeLio.Core.WPFGUI.Theming.Constant.ColorMode>(AppearancePath.ColorMode, WelmeLio.Core.WPFGUI.Theming.Constant.ColorMode.UseSystemColors))
            {
                case WelmeLio.Core.WPFGUI.Theming.Constant.ColorMode.UseSystemColors:
                    DarkMode = !IsWindowsThemeLight();
                    break;

                case WelmeLio.Core.WPFGUI.Theming.Constant.ColorMode.ForceLight:
                    DarkMode = false;
                    break;

                case WelmeLio.Core.WPFGUI.Theming.Constant.ColorMode.ForceDark:
                    DarkMode = true;
                    break;
            }

            ApplyTheme();
            // Runs after DarkMode is set because CreateColorSchema copies DarkMode into the
            // factory; the Transparent argument becomes the scheme's type hint colour.
            Scheme = CreateColorSchema(System.Windows.Media.Colors.Transparent);
        }
    }
}
