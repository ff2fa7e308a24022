/*
 * Checks the DXF reader on DXF text built in memory. It checks the XML profile and settings stores
 * by saving real files and reading them back with new instances. It also checks fixed results of
 * SHA256Hash and CalsarixSystemPath. The XML files get unique names under the common application
 * data folder and are deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Briveto.Lib.DxfConverter;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Xunit;

namespace Calsarix.Tests
{
    public class DxfConverterTests
    {
        /// <summary>
        /// Each argument becomes one line, so group codes and their values alternate line by line,
        /// with a closing newline.
        /// </summary>
        static string Dxf(params string[] pairs) => string.Join("\n", pairs) + "\n";

        [Fact]
        public void ReadsLinesArcsAndCirclesOfTheEntitiesSection()
        {
            // The HEADER section yields no entity, and the layer names under group 8 are set to
            // other entity types, so kind has to come from group 0.
            string text = Dxf(
                "  0", "SECTION", "  2", "HEADER", "  0", "ENDSEC",
                "  0", "SECTION", "  2", "ENTITIES",
                "  0", "LINE", "  8", "ARC", " 10", "0", " 20", "0", " 11", "100", " 21", "50",
                "  0", "ARC", "  8", "0", " 10", "10", " 20", "10", " 40", "5", " 50", "0", " 51", "90",
                "  0", "CIRCLE", "  8", "LINE", " 10", "1", " 20", "2", " 40", "3",
                "  0", "ENDSEC", "  0", "EOF");
            List<DxfData> list;
            using (var reader = new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(text))))
                list = new DxfConv().ReadDxfFile(reader);

            Assert.Equal(3, list.Count);
            // A LINE gives start 10/20 and end 11/21; an ARC gives centre 10/20, radius 40 and
            // angles 50/51.
            Assert.Equal(new[] { 0.0, 0.0, 100.0, 50.0 }, new[] { list[0].sX, list[0].sY, list[0].eX, list[0].eY });
            Assert.Equal(new[] { 10.0, 10.0, 5.0, 0.0, 90.0 }, new[] { list[1].cX, list[1].cY, list[1].R, list[1].sAng, list[1].eAng });
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { list[2].cX, list[2].cY, list[2].R });
            Assert.Equal(new[] { "LINE", "ARC", "CIRCLE" }, new[] { list[0].kind, list[1].kind, list[2].kind });

            // Group codes written without their padding, and decimal points read the same on a
            // machine whose culture writes a decimal comma.
            text = Dxf("0", "SECTION", "2", "ENTITIES", "0", "LINE", "10", "0.5", "20", "1.25", "11", "100", "21", "50", "0", "ENDSEC", "0", "EOF");
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes a decimal comma, so "1.25" would not read as 1.25 if the reader parsed
            // with the current culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using (var reader = new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(text))))
                    list = new DxfConv().ReadDxfFile(reader);
            }
            finally
            {
                // Restoring the culture in finally keeps a failing assert from leaving de-DE on
                // the thread for later tests.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Single(list);
            Assert.Equal(new[] { 0.5, 1.25, 100.0, 50.0 }, new[] { list[0].sX, list[0].sY, list[0].eX, list[0].eY });
        }
    }

    public class XmlProfileTests
    {
        [Fact]
        public void SavedValuesLoadBackIntoANewProfile()
        {
            // The cleanup below finds the saved files in this folder, so the profile file names
            // passed in are bare names inside it.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), XmlProfile.ConfigRoot);
            Directory.CreateDirectory(folder);
            string file = "test" + Guid.NewGuid().ToString("N") + ".xml";
            try
            {
                var profile = new XmlProfile();
                profile.SetSection("System");
                profile.SetSection("Grid");
                profile.SetSection("Palette");
                profile.SetDatumString("System", "SaveMzrPath", "/plans");
                profile.SetDatumDecimal("Grid", "Pitch", 910);
                // Index -1 appends, so the key gets two items, and index 1 is the second one
                // written.
                profile.SetItemString("Palette", "Rows", -1, "0,Line");
                profile.SetItemString("Palette", "Rows", -1, "0,Area");
                Assert.True(profile.SaveProfile(file));

                var loaded = new XmlProfile();
                Assert.True(loaded.LoadProfile(file));
                Assert.Equal("/plans", loaded.GetDatumString("System", "SaveMzrPath"));
                Assert.Equal(910m, loaded.GetDatumDecimal("Grid", "Pitch"));
                Assert.Equal(2, loaded.GetItemsCount("Palette", "Rows"));
                Assert.Equal("0,Area", loaded.GetItemString("Palette", "Rows", 1));

                // An item added to a key of the default file is saved, and loads back after the
                // default's items.
                string user = "user" + file;
                // LoadDefault runs before LoadSettings here, and the appended item becomes the
                // key's third.
                var settings = new XmlSettings(user, new[] { file });
                settings.LoadDefault();
                settings.LoadSettings();
                settings.SetItemString("Palette", "Rows", -1, "0,Wall");
                Assert.True(settings.SaveSettings());
                // This instance skips LoadDefault, yet still finds three items after LoadSettings.
                var reloaded = new XmlSettings(user, new[] { file });
                Assert.True(reloaded.LoadSettings());
                Assert.Equal(3, reloaded.GetItemsCount("Palette", "Rows"));
                Assert.Equal("0,Wall", reloaded.GetItemString("Palette", "Rows", 2));
            }
            finally
            {
                // File.Delete does not throw for a file that was never written, so the cleanup
                // works whichever assert failed.
                File.Delete(Path.Combine(folder, file));
                File.Delete(Path.Combine(folder, "user" + file));
            }
        }

        [Fact]
        public void SetItemStringCreatesAMissingKeyAtAnyIndex()
        {
            var profile = new XmlProfile();
            profile.SetSection("Palette");
            Assert.True(profile.SetItemString("Palette", "Rows", 2, "x"));
            Assert.Equal(0, profile.GetItemsCount("Palette", "Rows"));
        }
    }

    public class CommonTests
    {
        [Fact]
        public void Sha256HashOfAKnownString()
        {
            // The digest is expected as 64 uppercase hexadecimal characters with no separators.
            Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", new SHA256Hash().GetSHA256Hash("abc"));
        }

        [Fact]
        public void SystemPathsHangUnderTheSystemRoot()
        {
            var path = new CalsarixSystemPath();
            string root = path.GetSystemRoot();
            Assert.Equal(Path.Combine(root, "Config"), path.GetSystemConfig());
            Assert.Equal(Path.Combine(root, "MzrStack.dat"), path.GetCyneNoStackFullPathName());
            // CyneNo.exe sits in the application folder, not under the system root, and
            // MakeTemplatePath appends Template to any base it is given.
            Assert.Equal(Path.Combine(path.GetCurrentAppDir(), "CyneNo.exe"), path.GetCyneNoExeFullPathName());
            Assert.Equal(Path.Combine("/base", "Template"), path.MakeTemplatePath("/base"));
        }
    }
}
