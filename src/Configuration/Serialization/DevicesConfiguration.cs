using System;
using System.Xml.Serialization;

namespace Vellelor.Configuration.Serialization
{
  /// <summary>
  /// Root of Devices.xml. The first two lists hold the shared sets that Ref attributes point to.
  /// A list the file leaves out stays empty.
  /// </summary>
  [Serializable]
  public class DevicesConfiguration
  {
    [XmlArray]
    [XmlArrayItem(typeof(ThemesConfiguration))]
    public ThemesConfiguration[] ThemesConfigurations = new ThemesConfiguration[0];
    [XmlArray]
    [XmlArrayItem(typeof(PclConfiguration))]
    public PclConfiguration[] PclConfigurations = new PclConfiguration[0];
    [XmlArray]
    [XmlArrayItem(typeof(Device))]
    public Device[] Devices = new Device[0];
  }
}
