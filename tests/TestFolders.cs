using System;
using System.IO;

namespace Vellelor.Tests
{
    /// <summary>
    /// Points the application data folder, through the environment it is read from, at a fresh
    /// folder of this test run.
    /// </summary>
    internal static class TestFolders
    {
        public static readonly string ApplicationData = Path.Combine(Path.GetTempPath(), "vellelor-tests-" + Guid.NewGuid().ToString("N"));

        static TestFolders()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ApplicationData);
        }

        public static void Use()
        {
        }
    }
}
