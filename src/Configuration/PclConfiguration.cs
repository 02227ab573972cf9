/*
 * Answers PCL paper source, paper type and theme lookups for one device's PCL set, falling back
 * along the Parent chain that DevicesConfiguration resolved at load time. The three indexers pass
 * the key to the owner, whose Find method searches the current set's entries and repeats the
 * search on Parent when nothing matches. A miss at every level, or a wrapper around no set at all,
 * gives an empty string instead of null or an exception.
 */
using System;
using Vellelor.Configuration.Serialization;
using Vellelor.Properties;
using System.Globalization;

namespace Vellelor.Configuration
{
  public class PclConfiguration
  {
    private Serialization.PclConfiguration pclConfiguration;
    private PaperSourceIndexer paperSourceIndexer;
    private PaperTypeIndexer paperTypeIndexer;
    private ThemeIndexer themeIndexer;

    internal PclConfiguration(Serialization.PclConfiguration pclConfiguration)
    {
      this.pclConfiguration = pclConfiguration;
      paperSourceIndexer = new PaperSourceIndexer(this);
      paperTypeIndexer = new PaperTypeIndexer(this);
      themeIndexer = new ThemeIndexer(this);
    }

    /// <summary>
    /// True when the device had no PclConfiguration element. Lookups then return an empty string.
    /// </summary>
    public bool IsEmpty
    {
      get { return pclConfiguration == null; }
    }

    #region PaperSources
    public PaperSourceIndexer PaperSources
    {
      get { return paperSourceIndexer; }
    }

    internal string GetPaperSource(int id)
    {
      return FindPaperSource(pclConfiguration, id);
    }
    #endregion

    #region PaperTypes
    public PaperTypeIndexer PaperTypes
    {
      get { return paperTypeIndexer; }
    }

    internal string GetPaperType(int id)
    {
      return FindPaperType(pclConfiguration, id);
    }
    #endregion

    #region Themes
    public ThemeIndexer Themes
    {
      get { return themeIndexer; }
    }

    internal string GetTheme(string id)
    {
      return FindTheme(pclConfiguration, id);
    }
    #endregion

    /// <summary>
    /// Example: a device set with no PaperSources array has Parent "base", which holds an entry
    /// with Id "4". Looking up 4 skips the null array, recurses into base and returns that entry's
    /// Value. Looking up 9 reaches a null Parent and returns an empty string.
    /// </summary>
    private static string FindPaperSource(Serialization.PclConfiguration pclConfiguration, int id)
    {
      if (pclConfiguration != null)
      {
        if (pclConfiguration.PaperSources != null)
        {
          int index = Array.FindIndex(pclConfiguration.PaperSources, CreateValueIntPredicate(id));
          if (index >= 0)
          {
            return pclConfiguration.PaperSources[index].Value;
          }
        }
        return FindPaperSource(pclConfiguration.Parent, id);
      }
      return string.Empty;
    }

    private static string FindPaperType(Serialization.PclConfiguration pclConfiguration, int id)
    {
      if (pclConfiguration != null)
      {
        if (pclConfiguration.PaperTypes != null)
        {
          int index = Array.FindIndex(pclConfiguration.PaperTypes, CreateValueIntPredicate(id));
          if (index >= 0)
          {
            return pclConfiguration.PaperTypes[index].Value;
          }
        }
        return FindPaperType(pclConfiguration.Parent, id);
      }
      return string.Empty;
    }

    private static string FindTheme(Serialization.PclConfiguration pclConfiguration, string id)
    {
      if (pclConfiguration != null)
      {
        if (pclConfiguration.Themes != null)
        {
          int index = Array.FindIndex(pclConfiguration.Themes, CreateValueStringPredicate(id));
          if (index >= 0)
          {
            return pclConfiguration.Themes[index].Value;
          }
        }
        return FindTheme(pclConfiguration.Parent, id);
      }
      return string.Empty;
    }

    /// <summary>
    /// Ids are compared as integers parsed with invariant culture, so an entry Id "07" matches 7.
    /// An Id that is null, non-numeric or out of int range throws inside Parse and counts as no
    /// match instead of aborting the search.
    /// </summary>
    private static Predicate<Entry> CreateValueIntPredicate(int id)
    {
      return delegate(Entry value)
               {
                 try
                 {
                   int parsedId = int.Parse(value.Id, CultureInfo.InvariantCulture);
                   return parsedId == id;
                 }
                 catch (Exception)
                 {
                   return false;
                 }
               };
    }

    /// <summary>
    /// Theme ids are compared as text, ignoring case, so "Dark" finds an entry whose Id is "dark".
    /// </summary>
    private static Predicate<Entry> CreateValueStringPredicate(string id)
    {
      return delegate(Entry value) { return string.Equals(id, value.Id, StringComparison.InvariantCultureIgnoreCase); };
    }

    #region Accessor Classes
    /// <summary>
    /// Each indexer class provides read syntax such as PaperSources[4]. It holds only the owner and
    /// reads through it on every access.
    /// </summary>
    public class PaperSourceIndexer
    {
      PclConfiguration owner;

      internal PaperSourceIndexer(PclConfiguration owner)
      {
        this.owner = owner;
      }

      public string this[int id] { get { return owner.GetPaperSource(id); } }
    }

    public class PaperTypeIndexer
    {
      PclConfiguration owner;

      internal PaperTypeIndexer(PclConfiguration owner)
      {
        this.owner = owner;
      }

      public string this[int id] { get { return owner.GetPaperType(id); } }
    }

    public class ThemeIndexer
    {
      PclConfiguration owner;

      internal ThemeIndexer(PclConfiguration owner)
      {
        this.owner = owner;
      }

      public string this[string id] { get { return owner.GetTheme(id); } }
    }
    #endregion
  }
}
