using System;
using System.Xml.Serialization;

namespace Vellelor.Configuration.Serialization
{
  /// <summary>
  /// One mapping of a PCL settings set: the Id attribute is the key, the element text the value.
  /// </summary>
  [Serializable]
  public class Entry
  {
    [XmlAttribute]
    public string Id;

    [XmlText]
    public string Value;
  }
}
