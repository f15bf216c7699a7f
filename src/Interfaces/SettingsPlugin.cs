/*
 * Holds one shared settings store, taken lazily from CrossSettings.Current on first read unless
 * one was assigned; assigning null restores that fallback.
 */
using Plugin.Settings.Abstractions;

namespace Melvavel.Interfaces
{
    public static class SettingsPlugin
    {
        /// <summary>
        /// Settings Property
        /// </summary>
        private static ISettings settings;

        public static ISettings Instance
        {
            get => settings ?? (settings = Plugin.Settings.CrossSettings.Current);

            set => settings = value;
        }
    }
}
