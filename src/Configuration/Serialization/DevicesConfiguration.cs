using System;
using System.Xml.Serialization;

namespace Vellelor.Configuration.Serialization
{
  /// <summary>
  /// Root of Devices.xml. The first two lists hold the shared sets that Ref attributes point to.
  /// </summary>
  [Serializable]
  public class DevicesConfiguration
  {
    [XmlArray]
    [XmlArrayItem(typeof(ThemesConfiguration))]
    public ThemesConfiguration[] ThemesConfigurations;
    [XmlArray]
    [XmlArrayItem(typeof(PclConfiguration))]
    public PclConfiguration[] PclConfigurations;
    [XmlArray]
    [XmlArrayItem(typeof(Device))]
    public Device[] Devices;
  }
}
