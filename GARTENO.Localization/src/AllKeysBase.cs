using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using GARTENO.Localization.Keys;

namespace GARTENO.Localization
{
    /// <summary>
    /// Enumerable set of keys taken from the public static BaseKey fields of the type this
    /// instance's ToString() names; the list is built on first use.
    /// </summary>
    public class AllKeysBase : IEnumerable<BaseKey>
    {
        /// <summary>
        /// With recursiveSearch true, keys in public nested types are included too.
        /// </summary>
        public AllKeysBase(bool recursiveSearch = false)
        {
            _recursiveSearch = recursiveSearch;
        }

        protected List<BaseKey> _keysList { get; private set; }

        /// <summary>
        /// Contiene la lista dei vecchi codici localizzazioni.
        /// Utilizzata unicamente da "LocalizationInstrument - File Properties.cs"
        /// </summary>
        public static List<BaseKey> OldKeysList { get; private set; }

        /// <summary>
        /// Contiene la lista dei i nuovi codici legati alle modalità.
        /// Utilizzata unicamente da "LocalizationInstrument - File Properties.cs"
        /// </summary>
        public static List<BaseKey> NewKeysList { get; private set; }

        private bool _recursiveSearch;

        protected void UpdateList()
        {
            // ToString() is expected to return an assembly-qualified or full name containing "+"
            // and this type's name; removing that part leaves the enclosing type name for
            // Type.GetType.
            var type = Type.GetType(ToString().Replace("+" + GetType().Name, string.Empty));
            _keysList = SearchKeysInType(type, _recursiveSearch);
        }

        /// <summary>
        /// Ottiene la lista di chiavi contenute nel namespace specificato
        /// </summary>
        internal static List<BaseKey> SearchKeysInType(Type type, bool recursiveSearch)
        {
            // Fields that are null or not BaseKey are skipped, so the list can be shorter than the
            // field count.
            var result = new List<BaseKey>();

            // make sure the class constructor is called when traversing the fields
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);

            // get all the public static fields, which in our case are the keys
            foreach (var field in type.GetFields((BindingFlags.Static | BindingFlags.Public)))
            {
                var prop = field.GetValue(null) as BaseKey;
                if (prop != null)
                {
                    result.Add(prop);
                }
            }

            // rinatanzi di una classe, detti anche nested types, non vengono riportate nella ricerca per reflection
            // partendo da quella che li contiene.
            // Occorre quindi fare esplicitamente la ricerca sui nested type in modo da trovare tutte le chiavi

            if (recursiveSearch)
            {
                // Nested types are walked depth first, so parent keys come before the keys of each
                // nested type in the result.
                foreach (var nestedClass in type.GetNestedTypes(BindingFlags.Static | BindingFlags.Public))
                {
                    var nestedChildrenProp = SearchKeysInType(nestedClass, recursiveSearch);
                    result.AddRange(nestedChildrenProp);
                }
            }
            return result;
        }

        /// <summary>
        /// Ottiene la lista dei codici di localizzazione.
        /// </summary>
        internal static List<BaseKey> CreateAllKeysInNamespace()
        {
            // Only top-level types are kept: a nested type has a FullName with "+" and fails the
            // FullName equality test below.
            string _namespace = "GARTENO.Localization.Keys";
            string _oldNamespace = "GARTENO.Localization.OldKeys";

            var types = Assembly.GetExecutingAssembly().GetTypes().ToList();

            // Keys... Trovo tutte le chiavi appartenenti al namespace dei NewKeys
            List<Type> keysClasses = types
                                        .Where(t => t.Namespace == _namespace)
                                        .Where(t => t.FullName == _namespace + "." + t.Name)
                                        .ToList();

            // Chiavi vecchie...
            List<Type> oldKeysClasses = types
                                        .Where(t => t.Namespace == _oldNamespace)
                                        .Where(t => t.FullName == _oldNamespace + "." + t.Name)
                                        .ToList();

            // Ora unisco insieme tutte le chiavi
            var allClasses = keysClasses.Concat(oldKeysClasses);
            List<BaseKey> allKeys = new List<BaseKey>();
            foreach (var nestedClass in allClasses)
            {
                // Always recursive here, so every key under the top-level key classes is
                // collected.
                var nestedChildrenProp = SearchKeysInType(nestedClass, true);
                allKeys.AddRange(nestedChildrenProp);
            }

            //*************INIZIO CODICE SOLO PER LocalizationInstrument - File Properties
            // Le seguenti liste sono utilizzate unicamente da "LocalizationInstrument - File Properties.cs"
            // Lista contenete le chiavi vecchie.
            OldKeysList = new List<BaseKey>();

            // Lista contenete le chiavi nuove (legate alle modalità).
            NewKeysList = new List<BaseKey>();
            //*************FINE CODICE SOLO PER LocalizationInstrument - File Properties

            allKeys.Add(BaseKey.Empty);
            // BaseKey.Empty is appended once, at the end, after all reflected keys.
            return allKeys;
        }

        public virtual BaseKey Search(string innerKey)
        {
            if (_keysList == null)
            {
                UpdateList();
            }
            var retVal = _keysList.FirstOrDefault(x => x.InnerKey == innerKey);
            // Unknown keys never return null. For "A+B" the fallback name is "A.innerKey", the
            // second-to-last part, so ToString() needs at least two parts separated by "." or "+",
            // or ElementAt throws.
            return retVal ?? new MissingTranslationKey(this.ToString().Replace('+', '.').Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Reverse().ElementAt(1) + "." + innerKey);
        }

        #region implement of IEnumerable<BaseKey>
        /// <summary>
        /// The list is built once on first enumeration and is not refreshed afterwards.
        /// </summary>
        public IEnumerator<BaseKey> GetEnumerator()
        {
            if (_keysList == null)
            {
                UpdateList();
            }
            return _keysList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
