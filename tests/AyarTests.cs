/*
 * Exercises the settings side of the running program through AppCore. It covers settings rows that
 * save to the registry key and apply at once, export and import of that key as a .reg file, reset,
 * the about message and the newer-version check. Every test works on the single program shared by
 * the "program" collection. UI work goes through Ortam.Ui, and questions the program asks are read
 * back with Ortam.MesajVar, which removes a message once it is found. Some tests restore the
 * values they change so that later tests see the usual settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using melsario;
using Microsoft.Win32;
using Xunit;

namespace belgeindir.Tests
{
    /// <summary>
    /// Belonging to the "program" collection makes xUnit run these tests one after another against
    /// the one program Ortam starts, never in parallel with the other test classes.
    /// </summary>
    [Collection("program")]
    public class AyarTests
    {
        /// <summary>The input control of the settings row whose label is baslik.</summary>
        static Control Satir(string baslik)
        {
            // Takes the first Label with exactly this text, finds its row in the table and returns
            // the control in column 2 of that row; First throws when no label matches, so a
            // renamed row fails here.
            return AppCore.ayarlar.GetControlFromPosition(2, AppCore.ayarlar.GetRow(AppCore.ayarlar.Controls.OfType<Label>().First(l => l.Text == baslik)));
        }

        [Fact]
        public void Ayarlar_SatirHemenKaydederUygularYenidenBaslatmayiSorar()
        {
            // Changing SelectedIndex is expected to save and apply at once, so the file type box
            // already reads "doc" before the next row is touched.
            Ortam.Ui(() =>
            {
                ((ComboBox)Satir("Varsayılan dosya türü")).SelectedIndex = Array.IndexOf(AppCore.turler, "doc");
                Assert.Equal("doc", AppCore.FileTypeBox.Text);
                ((ComboBox)Satir("Araç çubuğunda etiketleri gizle")).SelectedIndex = 0;
            });
            // ATur is stored as the index into AppCore.turler written as text, hence "" + index,
            // and the hide-labels row stores its selected index 0 as "0".
            Assert.Equal("" + Array.IndexOf(AppCore.turler, "doc"), Registry.GetValue(AppCore.anahtar, "ATur", null));
            Assert.Equal("0", Registry.GetValue(AppCore.anahtar, "GYaziGizle", null));
            // The restart question is answered No by Ortam.Cevap, so the program keeps running
            // after a setting that needs a restart.
            Assert.True(Ortam.MesajVar("Değişiklerin geçerli olması için uygulamayı yeniden başlatmak istiyor musunuz?"));
            // Puts the default file type back to pdf for the tests that follow.
            Ortam.Ui(() => ((ComboBox)Satir("Varsayılan dosya türü")).SelectedIndex = Array.IndexOf(AppCore.turler, "pdf"));
            // The rows below the window are reached by scrolling.
            Ortam.Ui(() => AppCore.sekmeGec(AppCore.SettingsTab));
            Assert.True(Ortam.Ui(() => AppCore.ayarlar.VerticalScroll.Visible));
            // Returns to the download tab so later tests start from it.
            Ortam.Ui(() => AppCore.sekmeGec(AppCore.DownloadTab));
        }

        [Fact]
        public void DisaVeIceAktar_DegerleriGeriGetirir()
        {
            // The export goes into the library folder, which Ortam deletes when the run ends.
            string dosya = Path.Combine(Ortam.Kutuphane, "ayarlar.reg");
            Ayar.WriteSetting("Deneme", "C:\\a \"b\"");
            AppCore.ayarYaz(dosya);
            // The value holds a backslash and quotes, and in the .reg text each of these is
            // escaped with a backslash, so C:\a "b" is written as "C:\\a \"b\"" inside the quoted
            // value.
            Assert.Contains("\"Deneme\"=\"C:\\\\a \\\"b\\\"\"", File.ReadAllText(dosya));
            // Overwrites the value so that only the import can bring the original back.
            Ayar.WriteSetting("Deneme", "x");
            AppCore.ayarOku(dosya);
            Assert.Equal("C:\\a \"b\"", Registry.GetValue(AppCore.anahtar, "Deneme", null));
            Assert.Equal(Ortam.Kutuphane, Registry.GetValue(AppCore.anahtar, "GKlasor", null));
        }

        [Fact]
        public void Sifirla_AnahtariSilerVeYenidenBaslatmayiSorar()
        {
            string dosya = Path.Combine(Ortam.Kutuphane, "yedek.reg");
            // Exports the whole key first so the finally block can restore every setting the reset
            // removes, including GKlasor, which later tests rely on.
            AppCore.ayarYaz(dosya);
            try
            {
                Ortam.Ui(() => AppCore.ResetButton.PerformClick());
                // After the reset GKlasor is gone from the key, so GetValue returns its null
                // default.
                Assert.Null(Registry.GetValue(AppCore.anahtar, "GKlasor", null));
                Assert.True(Ortam.MesajVar("Ayarlar sıfırlandı"));
                Assert.True(Ortam.MesajVar("Değişiklerin geçerli olması için uygulamayı yeniden başlatmak istiyor musunuz?"));
            }
            finally
            {
                AppCore.ayarOku(dosya);
            }
        }

        [Fact]
        public void Hakkinda_SurumuGosterir()
        {
            // The about entry is taken as the last item of the download tool strip, so an item
            // added after it would change what is clicked here.
            Ortam.Ui(() => AppCore.DownloadToolStrip.Items.Cast<ToolStripItem>().Last().PerformClick());
            // The expected text is the title, the version line and AppCore.alikoker joined with
            // Environment.NewLine.
            Assert.True(Ortam.MesajVar(AppCore.baslik + Environment.NewLine + "Kullanılan Sürüm: 1.0.0.0" + Environment.NewLine + AppCore.alikoker));
        }

        [Fact]
        public void YeniSurum_YalnizDahaYeniSurumdeSorar()
        {
            Assert.True(AppCore.yeniMi("1.0.1"));
            Assert.False(AppCore.yeniMi("1.0.0"));
            Assert.False(AppCore.yeniMi("0.9.9.9"));
            // The check asks the local server's /surum address; after the Tamamlandı log line the
            // test waits another half second so that a late question would already be recorded
            // when it asserts none was asked.
            AppCore.kontrolGuncelleme();
            Ortam.Bekle(() => Ortam.LogVar("Tamamlandı"));
            System.Threading.Thread.Sleep(500);
            Assert.False(Ortam.MesajVar("Programın yeni sürümünü indirmek ister misiniz?"));
        }
    }
}
