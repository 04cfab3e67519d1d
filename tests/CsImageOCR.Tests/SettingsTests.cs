/*
 * xUnit tests check how Settings loads Config/OCRConfig.xml, saves values of each type, holds
 * unsaved changes in memory and fails when the file is gone. Each test first writes a known file
 * and loads it, then reads the XML back from disk to check what was saved.
 */
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace CsImageOCR.Tests
{
    public class SettingsTests
    {
        private const string Original = "<OCRConfig><OCR><Language>eng</Language></OCR></OCRConfig>";

        private static string LoadOriginal()
        {
            // Each call gives the test a new empty temporary working directory, so the relative
            // Config path never sees files left by another test.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            string path = Path.Combine("Config", "OCRConfig.xml");
            Directory.CreateDirectory("Config");
            File.WriteAllText(path, Original);
            Settings.LoadSettingsData();
            return path;
        }

        private static string Saved(string path, string section, string setting)
        {
            // A missing section or element fails here with a NullReferenceException rather than an
            // assertion.
            return XDocument.Load(path).Root!.Element(section)!.Element(setting)!.Value;
        }

        [Fact]
        public void EachOverloadSavesItsValue()
        {
            string path = LoadOriginal();

            Settings.SetSetting("OCR", "Language", "kor");
            Settings.SetSetting("OCR", "Threshold", 128);
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture formats 1.5 as "1,5", so the expected "1.5" shows the float is
            // written culture-invariantly; the finally block restores the culture for other code.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Neither the Image section nor Scale exists in Original, so this also expects
                // missing elements to be created.
                Settings.SetSetting("Image", "Scale", 1.5f);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Settings.SetSetting("Image", "Invert", true);

            Assert.Equal("kor", Saved(path, "OCR", "Language"));
            Assert.Equal("128", Saved(path, "OCR", "Threshold"));
            Assert.Equal("1.5", Saved(path, "Image", "Scale"));
            Assert.Equal("True", Saved(path, "Image", "Invert"));
        }

        [Fact]
        public void InMemoryChangeIsWrittenByTheNextSave()
        {
            string path = LoadOriginal();

            Settings.SetSetting("OCR", "Language", "kor", modifyFile: false);
            // With modifyFile false, the file must stay byte-for-byte identical to Original.
            Assert.Equal(Original, File.ReadAllText(path));

            Settings.SetSetting("OCR", "Threshold", 128);
            Assert.Equal("kor", Saved(path, "OCR", "Language"));
            Assert.Equal("128", Saved(path, "OCR", "Threshold"));
        }

        [Fact]
        public void LoadDropsInMemoryChangesAndLoadAndSaveThrowWithoutFile()
        {
            string path = LoadOriginal();

            Settings.SetSetting("OCR", "Language", "kor", modifyFile: false);
            // Reloading discards the unsaved "kor", so the next save writes "eng" back.
            Settings.LoadSettingsData();
            Settings.SetSetting("OCR", "Threshold", 128);
            Assert.Equal("eng", Saved(path, "OCR", "Language"));

            File.Delete(path);
            Assert.Throws<FileNotFoundException>(() => Settings.LoadSettingsData());
            Directory.Delete("Config");
            // Saving does not recreate the deleted Config directory.
            Assert.Throws<DirectoryNotFoundException>(() => Settings.SetSetting("OCR", "Language", "kor"));
        }
    }
}
