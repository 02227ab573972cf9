using System;
using System.IO;

namespace Vellelor.FileLocations
{
	/// <summary>
	/// Where the program keeps its files: the user's application data folder.
	/// </summary>
	public static class Folders
	{
		/// <summary>
		/// Read on every use and created when missing, so it follows the environment.
		/// </summary>
		public static string Application
		{
			get
			{
				string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Vellelor");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}
}
