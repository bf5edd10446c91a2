/*
 * Tests program start against the shipped settings, which a class fixture copies beside the test
 * host executable when none is there and deletes afterwards only if it placed them. Each
 * StartTests instance reloads the common parameters from that file. The tests cover reading and
 * writing settings, a refused licence opening Register and the program running as a trial, a key
 * stored in the registry, the help message naming the missing viewer, the ABC code table
 * conversion, and how McPage.ImageFile stores paths. Tests that change static PubVars values put
 * them back before they return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using McScanner;
using McScanner.Define.Objects;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Puts the shipped settings file where the program reads it (beside the running exe, here
    /// the test host) for the duration of these tests.
    /// </summary>
    public class SettingsBesideTheExe : IDisposable
    {
        public readonly string File = Application.ExecutablePath + ".xml";
        readonly bool placed;

        public SettingsBesideTheExe()
        {
            // An existing file is left alone, and placed records the copy so Dispose deletes only
            // what this fixture added.
            if (!System.IO.File.Exists(File))
            {
                System.IO.File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "McScanner.exe.xml"), File);
                placed = true;
            }
        }

        public void Dispose()
        {
            if (placed)
                System.IO.File.Delete(File);
        }
    }

    /// <summary>
    /// Start, licence check, help, code table and paths.
    /// </summary>
    public class StartTests : IClassFixture<SettingsBesideTheExe>
    {
        readonly SettingsBesideTheExe settings;

        public StartTests(SettingsBesideTheExe settings)
        {
            this.settings = settings;
            // xUnit builds an instance for every test, so the parameters are reloaded from the
            // settings before each one.
            Common.LoadCommonParams();
        }

        [Fact]
        public void StartReadsTheSettingsBesideTheExe()
        {
            Assert.Equal(Path.GetDirectoryName(Application.ExecutablePath), PubVars.CurrentDir);
            Assert.Equal("Uni", PubVars.CodeTable);
            Assert.Equal('-', PubVars.Blank);
            Assert.Equal("-", Common.ReadSetting("Blank", settings.File));
            // WriteSetting writes to the default file, so "-" is put back for later tests.
            Common.WriteSetting("Blank", "_");
            Assert.Equal("_", Common.ReadSetting("Blank"));
            Common.WriteSetting("Blank", "-");
            // A missing key reads as an empty string.
            Assert.Equal("", Common.ReadSetting("NoSuchKey"));
            // Localized values are cast to their property's type; one that cannot be cast gives null.
            Assert.Null(McScanner.Tools.TypeUtils.CastType(DateTime.Today, typeof(Guid)));
        }

        [Fact]
        public void RefusedLicenceOpensRegisterThenRunsAsATrial()
        {
            var main = new MainForm();
            // Without a licence, showing the main form opens Register, whose text includes this
            // machine's ID, and the title then carries the trial marker.
            string register = Dialogs.Answering(main.Show);
            Assert.Contains(FreeImage.MachineID(), register);
            Assert.EndsWith("*****Bản Chạy Thử*****", main.Text);
            main.Dispose();

            // A key typed in the dialog is stored where the licence library reads it, and refused.
            var dialog = new Register();
            dialog.Show();
            // Controls are picked by their order: the last text box and the first button.
            dialog.Controls.OfType<TextBox>().Last().Text = "ABCD-1234";
            string said = Dialogs.Answering(() => dialog.Controls.OfType<Button>().First().PerformClick());
            Assert.Contains("không đúng", said);
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(FreeImage.REG_KEY))
                Assert.Equal("ABCD-1234", key.GetValue(FreeImage.ProductName));
            dialog.Close();
        }

        [Fact]
        public void HelpNamesTheMissingFile()
        {
            string dir = PubVars.CurrentDir;
            // Moving CurrentDir to the temp folder leaves the help viewer missing; it is restored
            // before the asserts.
            PubVars.CurrentDir = Path.GetTempPath();
            var main = new MainForm();
            MenuItem help = main.Menu.MenuItems.Cast<MenuItem>().Last().MenuItems.Cast<MenuItem>().First(m => m.Shortcut == Shortcut.F1);
            string said = Dialogs.Answering(help.PerformClick);
            PubVars.CurrentDir = dir;
            Assert.Contains(Path.Combine(Path.GetTempPath(), "SumatraPDF.exe"), said);
            main.Dispose();
        }

        [Fact]
        public void AbcCodeTableConvertsTheInterfaceTexts()
        {
            Assert.Equal("Tiếng Việt", Common.FormatText("Tiếng Việt"));
            // The code table is restored in finally, so a failed assert cannot leave "ABC" set for
            // other tests.
            PubVars.CodeTable = "ABC";
            try
            {
                Assert.Equal("TiÕng ViÖt", Common.FormatText("Tiếng Việt"));
            }
            finally
            {
                PubVars.CodeTable = "Uni";
            }
        }

        [Fact]
        public void PageImagePaths()
        {
            string dir = PubVars.CurrentDir;
            PubVars.CurrentDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string templates = Directory.CreateDirectory(Path.Combine(PubVars.CurrentDir, "Templates")).FullName;
            try
            {
                var page = new McPage();
                // An image inside Templates is kept by name, so it follows the program's folder.
                page.ImageFile = Path.Combine(templates, "t.bmp");
                // The stored name is resolved against the new CurrentDir.
                PubVars.CurrentDir = Path.GetTempPath();
                Assert.Equal(Path.Combine(Path.GetTempPath(), "Templates", "t.bmp"), page.ImageFile);
                PubVars.CurrentDir = Path.GetDirectoryName(templates);
                // An image elsewhere, the program's own folder included, keeps its whole path.
                string own = Path.Combine(PubVars.CurrentDir, "own.bmp");
                File.WriteAllText(own, "");
                page.ImageFile = own;
                Assert.Equal(own, page.ImageFile);
            }
            finally
            {
                // Removes the whole temporary folder before CurrentDir is put back.
                Directory.Delete(PubVars.CurrentDir, true);
                PubVars.CurrentDir = dir;
            }
        }
    }
}
