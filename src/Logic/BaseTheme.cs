/*
 * Holds a theme's identifier and display name, both fixed at construction.
 */
namespace Vellelor.Logic
{
	public class BaseTheme
	{
		string id;
		string name;

		public BaseTheme(string id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public BaseTheme(string id)
		{
			this.id = id;
			// Without a separate name, the id doubles as the display name.
			this.name = id;
		}

		public string Id
		{
			get { return id; }
		}

		public string Name
		{
			get { return name; }
		}
	}
}
