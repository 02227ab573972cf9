/*
 * Collects themes from a chain of serialized theme configurations, each of which may name a
 * parent, and exposes them as public Theme wrappers. The collection recurses up the parent chain
 * first, so ancestors' themes come before the configuration's own.
 */
using Vellelor.Configuration.Serialization;
using System.Collections.Generic;

namespace Vellelor.Configuration {
    public class ThemesConfiguration
    {
        private Vellelor.Configuration.Serialization.ThemesConfiguration themesConfiguration;

        internal ThemesConfiguration(Vellelor.Configuration.Serialization.ThemesConfiguration themesConfiguration)
        {
            this.themesConfiguration = themesConfiguration;
        }

        /// <summary>
        /// Builds a new list and array on every read.
        /// </summary>
        public Theme[] Themes
        {
            get
            {
                List<Theme> themes = new List<Theme>();
                this.GetThemes(themes);
                return themes.ToArray();
            }
        }

        internal void GetThemes(List<Theme> themes)
        {
            FindThemes(themesConfiguration, themes);
        }

        /// <summary>
        /// Recursing before adding puts the root's themes first and this configuration's last.
        /// Themes with the same Id from different levels are all kept.
        /// </summary>
        private static void FindThemes(Vellelor.Configuration.Serialization.ThemesConfiguration themesConfiguration, List<Theme> themes)
        {
            // A null configuration ends the recursion and adds nothing.
            if (themesConfiguration != null)
            {
                FindThemes(themesConfiguration.Parent, themes);

                if (themesConfiguration.Themes != null)
                {
                    foreach (Vellelor.Configuration.Serialization.Theme theme in themesConfiguration.Themes)
                    {
                        themes.Add(new Theme(theme));
                    }
                }
            }
        }
    }
}
