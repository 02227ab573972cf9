namespace Vellelor.Logic
{
	/// <summary>
	/// An installed printer: its queue name and the driver that Devices.xml is keyed by.
	/// </summary>
	public class Printer
	{
		private string name;
		private string driver;

		public Printer(string name, string driver)
		{
			this.name = name;
			this.driver = driver;
		}

		public string Name
		{
			get { return this.name; }
		}

		public string Driver
		{
			get { return this.driver; }
		}
	}
}
