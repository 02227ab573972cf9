/*
 * XML shape of a PCL set. Name is what other sets' Ref points at, and Parent is never read from
 * XML but is filled in after loading.
 */
using System;
using System.Xml.Serialization;

namespace Vellelor.Configuration.Serialization
{
  [Serializable]
  public class PclConfiguration
  {
    [XmlAttribute]
    public string Name;
    [XmlAttribute]
    public string Ref;

    [XmlIgnore]
    public PclConfiguration Parent;

    [XmlArray]
    [XmlArrayItem(typeof(Entry))]
    public Entry[] PaperTypes;
    [XmlArray]
    [XmlArrayItem(typeof(Entry))]
    public Entry[] PaperSources;
    [XmlArray]
    [XmlArrayItem(typeof(Entry))]
    public Entry[] Themes;
  }
}
