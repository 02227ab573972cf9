/*
 * XML shape of one device: a Driver attribute plus optional PCL and themes child elements, which
 * stay null when absent.
 */
using System;
using System.Xml.Serialization;

namespace Vellelor.Configuration.Serialization
{
  [Serializable]
  public class Device
  {
    [XmlAttribute]
    public string Driver;

    [XmlElement]
    public PclConfiguration PclConfiguration;
    [XmlElement]
    public ThemesConfiguration ThemesConfiguration;
  }
}
