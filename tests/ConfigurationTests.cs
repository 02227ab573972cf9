using System;
using System.Globalization;
using System.IO;
using Vellelor.Configuration;
using Xunit;
using Serialization = Vellelor.Configuration.Serialization;

namespace Vellelor.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void DevicesXmlResolvesThePclPrinterThroughItsSharedSets()
        {
            Device device = DevicesConfiguration.Instance.Devices["vellelor pcl xl color"];

            Assert.False(device.PclConfiguration.IsEmpty);
            Assert.Equal("1", device.PclConfiguration.PaperSources[7]);
            Assert.Equal("Glossy", device.PclConfiguration.PaperTypes[3]);
            Assert.Equal("11", device.PclConfiguration.Themes["adobergb"]);
            Assert.Equal(string.Empty, device.PclConfiguration.PaperSources[999]);
            Assert.Equal(new[] { "ScreenMatch", "Vivid", "Photo", "AdobeRGB" },
                System.Array.ConvertAll(device.ThemesConfiguration.Themes, t => t.Id));
        }

        [Fact]
        public void ThemesOnlyDriverHasNoPclAndUnknownDriverIsNull()
        {
            Device device = DevicesConfiguration.Instance.Devices["Vellelor PostScript Color"];

            Assert.True(device.PclConfiguration.IsEmpty);
            Assert.Equal(string.Empty, device.PclConfiguration.Themes["Vivid"]);
            Assert.Equal(4, device.ThemesConfiguration.Themes.Length);
            Assert.Null(DevicesConfiguration.Instance.Devices["No Such Driver"]);
        }

        [Fact]
        public void DevicesFileMayLeaveOutTheSharedLists()
        {
            // The program's own file is loaded first, so no other test reads the one written here.
            Assert.NotNull(DevicesConfiguration.Instance.Devices["Vellelor PostScript Color"]);
            string folder = Path.Combine(Path.GetTempPath(), "vellelor-devices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Devices.xml"), "<DevicesConfiguration><Devices><Device Driver=\"Plain\"><ThemesConfiguration Ref=\"Shared\" /></Device></Devices></DevicesConfiguration>");
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                Device device = new DevicesFile().Devices["Plain"];
                Assert.True(device.PclConfiguration.IsEmpty);
                Assert.Empty(device.ThemesConfiguration.Themes);
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void ChildEntriesOverrideTheParentAndParentThemesComeFirst()
        {
            var parent = new Serialization.PclConfiguration
            {
                PaperSources = new[] { Entry("7", "1"), Entry("4", "2") },
                Themes = new[] { Entry("Vivid", "2") },
            };
            var child = new Serialization.PclConfiguration { Parent = parent, PaperSources = new[] { Entry("07", "5"), Entry("x", "9") } };
            var pcl = new PclConfiguration(child);

            Assert.Equal("5", pcl.PaperSources[7]);
            Assert.Equal("2", pcl.PaperSources[4]);
            Assert.Equal("2", pcl.Themes["VIVID"]);

            var shared = new Serialization.ThemesConfiguration { Themes = new[] { Theme("A"), Theme("B") } };
            var own = new Serialization.ThemesConfiguration { Parent = shared, Themes = new[] { Theme("C") } };
            Assert.Equal(new[] { "A", "B", "C" }, System.Array.ConvertAll(new ThemesConfiguration(own).Themes, t => t.Id));
        }

        [Fact]
        public void ThemeNameFallsBackAlongTheCultureChainThenToTheId()
        {
            var theme = new Configuration.Theme(new Serialization.Theme
            {
                Id = "Photo",
                Names = new[]
                {
                    new Serialization.Name { Lang = "de", Text = "Foto" },
                    new Serialization.Name { Text = "Photo image" },
                },
            });

            Assert.Equal("Foto", theme.GetName(new CultureInfo("de-AT")));
            Assert.Equal("Photo image", theme.GetName(new CultureInfo("fr-FR")));
            Assert.Equal("Photo", new Configuration.Theme(new Serialization.Theme { Id = "Photo" }).GetName(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Loads Devices.xml from the current folder, as the program's own instance does.
        /// </summary>
        private class DevicesFile : DevicesConfiguration
        {
        }

        private static Serialization.Entry Entry(string id, string value)
        {
            return new Serialization.Entry { Id = id, Value = value };
        }

        private static Serialization.Theme Theme(string id)
        {
            return new Serialization.Theme { Id = id };
        }
    }
}
