/*
 * Checks the program's state after start-up and several small helpers: the first three tabs, the
 * settings rows and the library lists, the tray icon hiding and showing the window, settings reads
 * that fall back on missing or bad values, Adet's percentage, and the translator. The start-up
 * test waits for the library listing to fill before checking it. Tests that change settings or the
 * language put them back afterwards.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using melsario;
using Xunit;

namespace belgeindir.Tests
{
    [Collection("program")]
    public class BaslangicTests
    {
        [Fact]
        public void Baslangic_UcSekmeAyarSatirlariVeKutuphaneyiGosterir()
        {
            // Waits for belge.pdf, which Ortam creates before start-up, so the library has been
            // read before anything is asserted.
            Ortam.Bekle(() => AppCore.lviGetir(AppCore.FileList, "belge.pdf") != null);
            Ortam.Ui(() =>
            {
                Assert.Equal(new[] { "Giriş", "Kütüphane", "Ayarlar" }, AppCore.MainTabs.TabPages.Cast<TabPage>().Take(3).Select(t => t.Text));
                // Counts the settings-table rows that have a control in column 2, so adding or
                // removing a settings row changes the expected 34.
                Assert.Equal(34, Enumerable.Range(0, AppCore.ayarlar.RowCount).Count(r => AppCore.ayarlar.GetControlFromPosition(2, r) != null));
                Assert.Equal(Ortam.Kutuphane, AppCore.LibraryFolderButton.Text);
                Assert.NotNull(AppCore.lviGetir(AppCore.FolderList, "alt"));
                // program.exe lies in the library folder but is expected to have no row, while
                // belge.pdf does, showing "5 B" in column 3 for its five-character content.
                Assert.Null(AppCore.lviGetir(AppCore.FileList, "program.exe"));
                Assert.Equal("5 B", AppCore.lviGetir(AppCore.FileList, "belge.pdf").SubItems[3].Text);
            });
        }

        [Fact]
        public void SistemTepsisi_TiklayincaPencereyiGizlerVeGosterir()
        {
            // OnClick is not public, so reflection calls it to raise the Click event without a
            // mouse.
            MethodInfo tik = typeof(NotifyIcon).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            Ortam.Ui(() =>
            {
                Assert.True(AppCore.bildirim.Visible);
                // The first click hides the form and the second shows it again, leaving it visible
                // for later tests.
                tik.Invoke(AppCore.bildirim, new object[] { System.EventArgs.Empty });
                Assert.False(Ortam.Form.Visible);
                tik.Invoke(AppCore.bildirim, new object[] { System.EventArgs.Empty });
                Assert.True(Ortam.Form.Visible);
            });
        }

        [Fact]
        public void Ayar_EksikVeGecersizDegerVarsayilanaDuser()
        {
            // A stored value that is not a number reads back as 3 for DParcaSayi; a name that does
            // not exist reads as 0 from ReadInt but true from okuBool, and only a stored 0 makes
            // okuBool false.
            Ayar.WriteSetting("DParcaSayi", "yedi");
            Assert.Equal(3, Ayar.ReadInt("DParcaSayi"));
            Ayar.WriteSetting("DParcaSayi", 7);
            Assert.Equal(7, Ayar.ReadInt("DParcaSayi"));
            Assert.Equal(0, Ayar.ReadInt("YokBoyleBirAyar"));
            Assert.True(Ayar.okuBool("YokBoyleBirAyar"));
            Ayar.WriteSetting("FSecme", 0);
            Assert.False(Ayar.okuBool("FSecme"));
            // Restores DParcaSayi to 3 and FSecme to 1 for later tests.
            Ayar.WriteSetting("DParcaSayi", 3);
            Ayar.WriteSetting("FSecme", 1);
        }

        [Fact]
        public void Adet_YuzdeYuvarlanirSinirlanirVeBitinceSifirlanir()
        {
            // With total 8, done 3 is 3/8 = 37.5% and is expected as 38; done 9 is capped at 100,
            // and done 8 also gives 100 and is expected to reset total to 0.
            Adet a = new Adet(8);
            a.done = 3;
            Assert.Equal(38, a.ComputePercent());
            a.done = 9;
            Assert.Equal(100, a.ComputePercent());
            a.done = 8;
            Assert.Equal(100, a.ComputePercent());
            Assert.Equal(0, a.total);
        }

        [Fact]
        public void Cevirmen_TurkcedeAynenIngilizcedeCevirir()
        {
            Assert.Equal("Ara", StringTranslator.Translate("Ara"));
            // LanguageIndex 0 gives English, and text with no entry comes back unchanged; the
            // finally block restores 1, the value Ortam stores as GDil.
            AppCore.LanguageIndex = 0;
            try
            {
                Assert.Equal("Search", StringTranslator.Translate("Ara"));
                Assert.Equal("Olmayan metin", StringTranslator.Translate("Olmayan metin"));
            }
            finally
            {
                AppCore.LanguageIndex = 1;
            }
        }
    }
}
