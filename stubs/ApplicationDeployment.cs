// Stand-in for ClickOnce deployment (System.Deployment.Application.ApplicationDeployment), which
// Mono lacks: the program is never network-deployed here, so Program.Main skips the registry
// update and the readme. Only the members Program calls.
using System;

namespace System.Deployment.Application
{
	public sealed class ApplicationDeployment
	{
		private ApplicationDeployment()
		{
		}

		public static bool IsNetworkDeployed
		{
			get { return false; }
		}

		/// <summary>
		/// Like ClickOnce outside a deployment, there is no current deployment to give.
		/// </summary>
		public static ApplicationDeployment CurrentDeployment
		{
			get { throw new InvalidOperationException("Application identity is not set."); }
		}

		public bool IsFirstRun
		{
			get { return false; }
		}

		public Version CurrentVersion
		{
			get { return null; }
		}

		public string DataDirectory
		{
			get { return null; }
		}
	}
}
