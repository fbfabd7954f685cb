/*
 * Base visual service that turns theme state into grid colour schemes: Scheme is built lazily from
 * the default light or dark scheme according to DarkMode at first read, and derived classes can
 * replace it with one built by CreateColorSchema from the current theme's background, foreground
 * and accent colours.
 */
using WelmeLio.ApplicationCore.WPF.Services;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme.Macro;

namespace DataApp.Shared.WPFGUI.Services
{
    public abstract class DataGearAppVisualService: AppVisualService
    {
        private GridScheme _gridScheme;
        
        protected DataGearAppVisualService(): base()
        {
            
        }

        public GridScheme Scheme
        {
            get
            {
                if (_gridScheme == null)
                {
                    // DarkMode is read only once here; later changes do not affect the cached
                    // scheme until a derived class assigns a new one.
                    _gridScheme = DarkMode ? SchemaFactory.CreateDefaultDark() : SchemaFactory.CreateDefaultLight(); 
                }
                return _gridScheme;
            }
            protected set
            {
                _gridScheme = value;
            }
        }
        
        public GridScheme CreateColorSchema(double colorLineAlt)
        {
            SchemaFactory factory = new SchemaFactory()
            {
                DarkMode = DarkMode,
                ColorBack = GetThemeColor("Background").GetValueOrDefault(System.Windows.Media.Colors.White),
                ColorFore = GetThemeColor("Foreground").GetValueOrDefault(System.Windows.Media.Colors.Black),
                ColorAccent = GetThemeColor("AccentBase").GetValueOrDefault(System.Windows.Media.Colors.DarkOliveGreen)
            };
            // The type hint colour is the accent with its hue shifted by colorLineAlt.
            factory.ColorTypeHint = WelmeLio.Core.WPFGUI.Theming.ColorScheme.Macro.ColorHelper.ShiftHue(factory.ColorAccent, colorLineAlt);
            return factory.CreateScheme();
        }

        public GridScheme CreateColorSchema(System.Windows.Media.Color colorLineAlt)
        {
            SchemaFactory factory = new SchemaFactory();
            factory.DarkMode = DarkMode;
            factory.ColorBack = GetThemeColor("Background").GetValueOrDefault(System.Windows.Media.Colors.White);
            factory.ColorFore = GetThemeColor("Foreground").GetValueOrDefault(System.Windows.Media.Colors.Black);
            factory.ColorAccent = GetThemeColor("AccentBase").GetValueOrDefault(System.Windows.Media.Colors.DarkOliveGreen);
            // This overload uses the given colour directly as the type hint instead of deriving it
            // from the accent.
            factory.ColorTypeHint = colorLineAlt;
            factory.ColorTypeHint = colorLineAlt;
            return factory.CreateScheme();
        }
    }
}
