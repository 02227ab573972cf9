/*
 * XML shape of a themes set, with repeated Theme elements directly inside it and a Parent resolved
 * after loading.
 */
using System;
using System.Xml.Serialization;

namespace Vellelor.Configuration.Serialization
{
  [Serializable]
  public class ThemesConfiguration
  {
    [XmlAttribute]
    public string Name;
    [XmlAttribute]
    public string Ref;

    [XmlIgnore]
    public ThemesConfiguration Parent;

    [XmlElement("Theme")]
    public Theme[] Themes;
  }
}
