/*
 * Public read-only view of one deserialized device entry. Each configuration property wraps the
 * matching serialized element anew on every read and never caches it.
 */
namespace Vellelor.Configuration
{
  public class Device
  {
    private Serialization.Device device;

    internal Device(Serialization.Device device)
    {
      this.device = device;
    }

    public string Driver
    {
      get { return device.Driver; }
    }

    public ThemesConfiguration ThemesConfiguration
    {
      get { return new ThemesConfiguration(device.ThemesConfiguration); }
    }

    public PclConfiguration PclConfiguration
    {
      get { return new PclConfiguration(device.PclConfiguration); }
    }
  }
}
