using System.Configuration;

namespace BinDataLoader.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default => defaultInstance;

        public Settings()
        {
        }

        private static Settings defaultInstance =
            (Settings)SettingsBase.Synchronized(new Settings());
    }
}
