/*
 * Registers the public instance properties of an ApplicationSettings object that carry a
 * PropertySetting attribute as user-scoped settings. All of them use one
 * LocalFileSettingsProvider, which is created and initialized when the class is first used. AddAll
 * first attaches that shared provider to the object. It then adds one SettingsProperty for each
 * marked property that is not yet registered, with the attribute's Default as its default value
 * and string storage.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace GARTENO.AppSettings.Settings {
    public static class Settings {
        private static readonly LocalFileSettingsProvider _provider = CreateProvider();

        /// <summary>
        /// Registers every [PropertySetting] property of the settings object as a user-scoped
        /// setting stored by the local file provider.
        /// </summary>
        public static void AddAll(ApplicationSettings settings) {
            // Looking the provider up by its name keeps a second AddAll call from adding the same
            // provider again.
            if (settings.Providers[_provider.Name] == null) {
                settings.Providers.Add(_provider);
            }
            foreach (var property in MarkedProperties(settings)) {
                // A name that is already present is skipped, so repeated calls neither duplicate a
                // setting nor replace its earlier default.
                if (settings.Properties[property.Name] != null) {
                    continue;
                }
                var attributes = new SettingsAttributeDictionary();
                attributes.Add(typeof(UserScopedSettingAttribute), new UserScopedSettingAttribute());
                // The three false arguments make the setting writable and let serialization and
                // deserialization errors pass without an exception.
                var setting = new SettingsProperty(property.Name, property.PropertyType, _provider, false,
                                                   property.GetCustomAttribute<PropertySettingAttribute>().Default,
                                                   SettingsSerializeAs.String, attributes, false, false);
                settings.Properties.Add(setting);
            }
        }

        internal static IEnumerable<PropertyInfo> MarkedProperties(ApplicationSettings settings) {
            // Only public instance properties of the runtime type are scanned. Marked properties
            // declared on a subclass are found, while static or non-public ones are ignored.
            return settings.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                           .Where(p => p.GetCustomAttribute<PropertySettingAttribute>() != null);
        }

        private static LocalFileSettingsProvider CreateProvider() {
            var provider = new LocalFileSettingsProvider();
            provider.Initialize(null, null);
            return provider;
        }
    }
}
