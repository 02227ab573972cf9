using System;
using System.Xml.Serialization;

namespace Vellelor.Configuration.Serialization
{
  /// <summary>
  /// A display name in the language given by xml:lang; without it, the invariant name.
  /// </summary>
  [Serializable]
  public class Name
  {
    [XmlAttribute("lang", Namespace = "http://www.w3.org/XML/1998/namespace")]
    public string Lang;

    [XmlText]
    public string Text;
  }
}
