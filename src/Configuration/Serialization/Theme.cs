using System;
using System.Xml.Serialization;

namespace Vellelor.Configuration.Serialization
{
  /// <summary>
  /// A base theme: its Id and one display name per language.
  /// </summary>
  [Serializable]
  public class Theme
  {
    [XmlAttribute]
    public string Id;

    [XmlElement("Name")]
    public Name[] Names;
  }
}
