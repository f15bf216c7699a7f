using Plugin.Settings;
using Plugin.Settings.Abstractions;
namespace Melvavel.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications.
    /// </summary>
    public static class SettingsPlugin
    {
        private static ISettings settings;
        public static ISettings Instance
        {
            // Falls back to CrossSettings.Current on first read. Assigning null makes the next
            // read fall back again.
            get => settings ?? (settings = CrossSettings.Current);
            set => settings = value;
        }
    }
}
