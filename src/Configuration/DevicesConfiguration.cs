/*
 * Loads Devices.xml once into a process-wide singleton and answers device lookups by driver name.
 * On first access the XML is deserialized. Then every Ref attribute, on the shared themes and PCL
 * sets and on each device's own sets, is resolved into a Parent link, so later lookups can walk a
 * chain of sets. Callers reach devices through the Devices indexer, which delegates to GetDevice
 * and returns a new Device wrapper over the shared deserialized data. Unknown XML content is
 * reported through Trace only when the DevicesDiagnoctics setting is on.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Vellelor.Configuration.Serialization;
using Vellelor.Properties;
using System.Diagnostics;

namespace Vellelor.Configuration
{
  public class DevicesConfiguration
  {
    /// <summary>
    /// This is a relative path, so StreamReader resolves it against the process's current directory
    /// at load time.
    /// </summary>
    private static readonly string filename = "Devices.xml";

    private Serialization.DevicesConfiguration devicesConfiguration;
    private DeviceIndexer deviceIndexer;

    /// <summary>
    /// Stays null until the first successful load. If the constructor throws, for example because
    /// the file is missing, the next read of Instance tries the load again.
    /// </summary>
    private static DevicesConfiguration instance = null;

    public static DevicesConfiguration Instance
    {
      get
      {
        // The null check and the assignment happen under the lock, so concurrent first readers
        // create a single instance.
        lock (typeof(DevicesConfiguration))
        {
          if (instance == null)
          {
            instance = new DevicesConfiguration();
          }
        }
        return instance;
      }
    }

    /// <summary>
    /// Protected, so outside code goes through Instance. Deserialization must finish before the
    /// indexer is created, and a load failure propagates out of Instance.
    /// </summary>
    protected DevicesConfiguration()
    {
      devicesConfiguration = DeserializeDevicesConfiguration();
      deviceIndexer = new DeviceIndexer(this);
    }

    internal Device GetDevice(string name)
    {
      // Matches Driver case-insensitively under invariant culture and takes the first match. With
      // entries "PCL5" and "pcl5", GetDevice("Pcl5") returns the first one. No match yields null
      // rather than an exception.
      Serialization.Device device = Array.Find(devicesConfiguration.Devices, CreateDevicePredicate(name));
      return null == device ? null : new Device(device);
    }

    public DeviceIndexer Devices
    {
      get { return deviceIndexer; }
    }

    private static Serialization.DevicesConfiguration DeserializeDevicesConfiguration()
    {
      // The XML root element must be named DevicesConfiguration.
      XmlSerializer serializer = new XmlSerializer(typeof(Serialization.DevicesConfiguration), new XmlRootAttribute("DevicesConfiguration"));
      // These handlers only write trace lines, so unknown nodes, elements and attributes are
      // skipped rather than failing the load.
      serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
      serializer.UnknownElement += new XmlElementEventHandler(serializer_UnknownElement);
      serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
      serializer.UnreferencedObject += new UnreferencedObjectEventHandler(serializer_UnreferencedObject);

      Serialization.DevicesConfiguration devicesConfiguration;
      using (TextReader r = new StreamReader(filename))
      {
        devicesConfiguration = (Serialization.DevicesConfiguration)serializer.Deserialize(r);
      }
      // Parent fields carry XmlIgnore, so they are filled in here, after the file has been read.
      PostProcessDeserialize(devicesConfiguration);
      return devicesConfiguration;
    }

    /// <summary>
    /// Resolves a single level by setting Parent to the first shared PCL set whose Name equals Ref,
    /// ignoring case. A null set or an empty Ref leaves Parent null. An unknown Ref is only traced
    /// and Parent stays null, so lookups stop at this set.
    /// </summary>
    private static void FindParentPclConfiguration(Serialization.PclConfiguration pclConfiguration, Serialization.DevicesConfiguration devicesConfiguration)
    {
      if (pclConfiguration != null && !string.IsNullOrEmpty(pclConfiguration.Ref))
      {
        int parentIndex = Array.FindIndex(devicesConfiguration.PclConfigurations, CreatePclConfigurationPredicate(pclConfiguration.Ref));
        if (parentIndex >= 0)
        {
          pclConfiguration.Parent = devicesConfiguration.PclConfigurations[parentIndex];
        }
        else
        {
          Trace.WriteLineIf(Settings.Default.DevicesDiagnoctics, string.Format("Invalid PCL configuration reference {0}", pclConfiguration.Ref));
        }
      }
    }

    private static void FindParentThemesConfiguration(Serialization.ThemesConfiguration themesConfiguration, Serialization.DevicesConfiguration devicesConfiguration)
    {
      if (themesConfiguration != null && !string.IsNullOrEmpty(themesConfiguration.Ref))
      {
        int parentIndex = Array.FindIndex(devicesConfiguration.ThemesConfigurations, CreateThemesConfigurationPredicate(themesConfiguration.Ref));
        if (parentIndex >= 0)
        {
          themesConfiguration.Parent = devicesConfiguration.ThemesConfigurations[parentIndex];
        }
        else
        {
          Trace.WriteLineIf(Settings.Default.DevicesDiagnoctics, string.Format("Invalid PCL configuration reference {0}", themesConfiguration.Ref));
        }
      }
    }

    /// <summary>
    /// Shared sets get their own Parent too, which is what makes multi-level chains work. A device
    /// set with Ref "base" links to the shared set "base", and that set's own Ref "root" links it
    /// onward. Links are plain reference assignments, so the loop order does not matter.
    /// </summary>
    private static void PostProcessDeserialize(Serialization.DevicesConfiguration devicesConfiguration)
    {
      if (devicesConfiguration != null)
      {
        foreach (Serialization.ThemesConfiguration themesConfiguration in devicesConfiguration.ThemesConfigurations)
        {
          FindParentThemesConfiguration(themesConfiguration, devicesConfiguration);
        }
        foreach (Serialization.PclConfiguration pclConfiguration in devicesConfiguration.PclConfigurations)
        {
          FindParentPclConfiguration(pclConfiguration, devicesConfiguration);
        }
        // A device without a PclConfiguration or ThemesConfiguration element passes null here,
        // which the find methods ignore.
        foreach (Serialization.Device device in devicesConfiguration.Devices)
        {
          FindParentThemesConfiguration(device.ThemesConfiguration, devicesConfiguration);
          FindParentPclConfiguration(device.PclConfiguration, devicesConfiguration);
        }
      }
    }

    /// <summary>
    /// Captures driver in a closure for Array.Find. A device with a null Driver matches only a null
    /// name.
    /// </summary>
    private static Predicate<Serialization.Device> CreateDevicePredicate(string driver)
    {
      return delegate(Serialization.Device device) { return string.Equals(device.Driver, driver, StringComparison.InvariantCultureIgnoreCase); };
    }

    private static Predicate<Serialization.PclConfiguration> CreatePclConfigurationPredicate(string name)
    {
      return delegate(Serialization.PclConfiguration pclConfiguration) { return string.Equals(pclConfiguration.Name, name, StringComparison.InvariantCultureIgnoreCase); };
    }

    private static Predicate<Serialization.ThemesConfiguration> CreateThemesConfigurationPredicate(string name)
    {
      return delegate(Serialization.ThemesConfiguration themesConfiguration) { return string.Equals(themesConfiguration.Name, name, StringComparison.InvariantCultureIgnoreCase); };
    }

    private static void serializer_UnreferencedObject(object sender, UnreferencedObjectEventArgs e)
    {
      Trace.WriteLineIf(Settings.Default.DevicesDiagnoctics, string.Format("UnreferencedObject {0}", e.UnreferencedId));
    }

    /// <summary>
    /// An inline xsd:schema in the file is expected and is kept out of the trace.
    /// </summary>
    private static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
    {
      if (e.Name != "xsd:schema")
        Trace.WriteLineIf(Settings.Default.DevicesDiagnoctics, string.Format("UnknownNode {0} at {1}:{2}", e.Name, e.LineNumber, e.LinePosition));
    }

    private static void serializer_UnknownElement(object sender, XmlElementEventArgs e)
    {
      if (e.Element.Name != "xsd:schema")
        Trace.WriteLineIf(Settings.Default.DevicesDiagnoctics, string.Format("UnknownElement {0} at {1}:{2}", e.Element.Name, e.LineNumber, e.LinePosition));
    }

    private static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
    {
      Trace.WriteLineIf(Settings.Default.DevicesDiagnoctics, string.Format("UnknownAttribute {0} at {1}:{2}", e.Attr.Name, e.LineNumber, e.LinePosition));
    }

    #region Accessor Classes
    /// <summary>
    /// Gives callers the Instance.Devices["name"] syntax. Each read calls GetDevice again, which
    /// returns null for an unknown driver.
    /// </summary>
    public class DeviceIndexer
    {
      private DevicesConfiguration owner;

      internal DeviceIndexer(DevicesConfiguration owner)
      {
        this.owner = owner;
      }

      public Device this[string name] { get { return owner.GetDevice(name); } }
    }
    #endregion
  }
}
