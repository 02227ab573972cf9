/*
 * Wraps one serialized theme record and resolves its display name for a culture. The lookup walks
 * from the given culture up through its parents to the invariant culture, and falls back to the
 * theme's Id when no localized name matches.
 */
using Vellelor.Configuration.Serialization;
using System;
using System.Globalization;

namespace Vellelor.Configuration {

    public class Theme
    {
        private Vellelor.Configuration.Serialization.Theme theme;

        internal Theme(Vellelor.Configuration.Serialization.Theme theme)
        {
            this.theme = theme;
        }

        public string Id
        {
            get { return theme.Id; }
        }

        public string Name
        {
            get { return this.GetName(System.Threading.Thread.CurrentThread.CurrentUICulture); }
        }

        /// <summary>
        /// For fr-CA it tries "fr-CA", then "fr", then the invariant culture (empty Name). The
        /// invariant culture matches a Name entry whose Lang is null or empty.
        /// </summary>
        public string GetName(CultureInfo cultureInfo)
        {
            while (cultureInfo != null)
            {
                if (theme.Names != null)
                {
                    int index = Array.FindIndex(theme.Names, CreateNamePredicate(cultureInfo.Name));
                    if (index >= 0)
                    {
                        return theme.Names[index].Text;
                    }
                }

                // The invariant culture's Parent is itself, so stopping on the empty name is what
                // ends the loop; following Parent here would spin forever.
                if (string.IsNullOrEmpty(cultureInfo.Name))
                {
                    cultureInfo = null;
                }
                else
                {
                    cultureInfo = cultureInfo.Parent;
                }                
            }

            // Reached when Names is null or no culture in the chain matched.
            return theme.Id;
        }

        private static Predicate<Name> CreateNamePredicate(string xmlLang)
        {
            return delegate(Name value)
            {
                // An empty Lang matches only the empty culture name; otherwise tags compare
                // case-insensitively, so "FR" matches "fr".
                return (string.IsNullOrEmpty(value.Lang)) && (string.IsNullOrEmpty(xmlLang)) ||
                    string.Equals(value.Lang, xmlLang, StringComparison.InvariantCultureIgnoreCase);
            };
        }
    }
}
