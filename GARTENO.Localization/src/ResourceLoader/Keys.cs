using System;
using System.Collections.Generic;
using System.Reflection;

using GARTENO.Localization;
using GARTENO.Localization.Keys;

namespace ResourceLoader.Keys
{
    /// <summary>
    /// A key of the catalogue in GARTENO.Localization.Keys, declared as a public static field
    /// from its inner key string. Its FullKey is the path of the class holding it below
    /// "GARTENO.Localization.Keys." with "+" as ".", then the inner key, e.g.
    /// "Application.UserMessages.Device.Error.ConnectingToDevice".
    /// </summary>
    public class Key : BaseKey
    {
        private string _fullKey;

        public Key(string key) : base(key)
        {
        }

        public static implicit operator Key(string key)
        {
            return new Key(key);
        }

        public override string FullKey
        {
            get
            {
                return _fullKey ?? (_fullKey = KeyPath.FullKey(this) ?? base.FullKey);
            }
        }
    }

    /// <summary>
    /// Key with a fixed text given inline; it gets the same FullKey as a <see cref="Key"/>.
    /// </summary>
    public class StringKey : BaseStringKey
    {
        private string _fullKey;

        public StringKey(string key, string str = null) : base(key, str)
        {
        }

        public override string FullKey
        {
            get
            {
                return _fullKey ?? (_fullKey = KeyPath.FullKey(this) ?? base.FullKey);
            }
        }
    }

    /// <summary>
    /// The keys of the class that declares this instance as its AllKeys field.
    /// </summary>
    public class AllKey : AllKeysBase
    {
        public AllKey(bool recursiveSearch = false) : base(recursiveSearch)
        {
        }

        /// <summary>
        /// Declaring class name plus "+AllKey", the form AllKeysBase.UpdateList strips to find
        /// the class.
        /// </summary>
        public override string ToString()
        {
            var type = KeyPath.DeclaringType(this);
            return type == null ? base.ToString() : type.FullName + "+" + GetType().Name;
        }
    }

    /// <summary>
    /// Finds, by reflection over the key catalogue, the class whose public static field holds a
    /// given key object. The map is built on first use.
    /// </summary>
    internal static class KeyPath
    {
        private const string KeysNamespace = "GARTENO.Localization.Keys.";

        private static Dictionary<object, Type> _declaringTypes;

        internal static Type DeclaringType(object instance)
        {
            if (_declaringTypes == null)
            {
                var map = new Dictionary<object, Type>(ReferenceEqualityComparer.Instance);
                foreach (var type in typeof(KeyPath).Assembly.GetTypes())
                {
                    if (type.FullName == null || !type.FullName.StartsWith(KeysNamespace))
                        continue;

                    foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public))
                    {
                        var value = field.GetValue(null);
                        if (value != null && !map.ContainsKey(value))
                            map[value] = type;
                    }
                }
                _declaringTypes = map;
            }
            _declaringTypes.TryGetValue(instance, out var declaringType);
            return declaringType;
        }

        internal static string FullKey(BaseKey key)
        {
            var type = DeclaringType(key);
            if (type == null)
                return null;
            return type.FullName.Substring(KeysNamespace.Length).Replace('+', '.') + "." + key.InnerKey;
        }
    }
}
