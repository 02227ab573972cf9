/*
 * Starts the Windows Forms application, runs the main form until it closes and then saves user
 * settings. When launched as a network deployment, it first records install details in the current
 * user's registry on that deployment's first run, then opens the bundled ReadMe text through the
 * shell.
 */
using System;
using System.Deployment.Application;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Vellelor.Logic;
using Vellelor.Properties;
using Microsoft.Win32;

namespace Vellelor
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Makes resource lookups follow the same culture as number and date formatting.
			Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			if (ApplicationDeployment.IsNetworkDeployed)
			{
				UpdateRegistry();
				// The ReadMe opens on every network-deployed start, not only the first.
				ShowReadMe();
			}

			Application.Run(new MainForm());
			// Runs only after the main form closes, so settings changed during the session are
			// saved at exit.
			Settings.Default.Save();
		}

		[RegistryPermission(SecurityAction.Assert, ViewAndModify = @"HKEY_CURRENT_USER\Software\MellaDor")]
		static private void UpdateRegistry()
		{
			ApplicationDeployment deployment = ApplicationDeployment.CurrentDeployment;
			if (deployment.IsFirstRun)
			{
				RegistryPermission permission = new RegistryPermission(RegistryPermissionAccess.AllAccess, @"Software\MellaDor\VELLELOR");
				permission.Demand();
				RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\MellaDor\VELLELOR");
				if (key != null)
				{
					key.SetValue("ProgramName", "VELLELOR.exe", RegistryValueKind.String);
					key.SetValue("ProgramDir", Application.StartupPath, RegistryValueKind.String);
					key.SetValue("CurrentVersion", deployment.CurrentVersion.ToString(), RegistryValueKind.String);
					key.Close();
				}
			}
		}

		static private void ShowReadMe()
		{
			// The open verb uses whatever program is associated with text files, and 1 shows its
			// window normally.
			NativeMethods.ShellExecute(IntPtr.Zero, "open", ApplicationDeployment.CurrentDeployment.DataDirectory + @"\ReadMe.txt", null, null, 1);
		}

		static private class NativeMethods
		{
			[DllImport("shell32.dll", EntryPoint = "ShellExecute", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
			public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
		}
	}
}
