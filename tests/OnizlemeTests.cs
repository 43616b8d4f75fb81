/*
 * Checks preview. A search result opens in a new tab whose browser address is built from a viewer
 * prefix. No selection brings a warning, and a question comes before many tabs are opened. A
 * library folder opens inside the library view, and the library tab is not closed. Each test
 * counts the tabs before acting, so a new tab is found at index n and closing it should bring the
 * count back to n.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using melsario;
using Xunit;

namespace belgeindir.Tests
{
    [Collection("program")]
    public class OnizlemeTests
    {
        [Fact]
        public void Onizleme_SonucuGoruntuleyiciAdresiyleYeniSekmedeAcar()
        {
            // Set to 0 for this test and restored to 1 at its end.
            Ayar.WriteSetting("ABilgiGetir", 0);
            Liste l = AramaTests.Ara("osmanli", "pdf");
            Ortam.Bekle(() => l.Items.Count == 1);
            int n = Ortam.Ui(() => AppCore.MainTabs.TabCount);
            // Previews the single result from the search tab l.tpOnce; the new tab is the one at
            // index n.
            Ortam.Ui(() => AppCore.onizleme(l.tpOnce, l.Items[0]));
            Sekme s = Ortam.Ui(() => (Sekme)AppCore.MainTabs.TabPages[n]);
            Tarayici t = Ortam.Ui(() => (Tarayici)s.Content);
            string adres = Ortam.Ui(() => l.Items[0].Text);
            // The expected address is the first viewer prefix followed by the result address
            // escaped with Uri.EscapeDataString.
            Assert.Equal(AppCore.goruntuleyici1[0] + Uri.EscapeDataString(adres), t.url);
            Assert.Same(l.Items[0], t.ListItem);
            Assert.True(Ortam.LogVar("Başlatıldı"));
            Ortam.Ui(() =>
            {
                Assert.Same(s, AppCore.MainTabs.SelectedTab);
                // Closing the selected preview tab brings the tab count back to n.
                AppCore.sekmeKapat();
                Assert.Equal(n, AppCore.MainTabs.TabCount);
                // A job started on a closing tab is cancelled and finished at once.
                using (Sekme k = new Sekme { Name = "0" })
                {
                    Islem p = new Islem("Dosya önizleme", "kapanan", 0, k);
                    p.Basla();
                    Assert.False(p.bitirilmedi);
                    Assert.DoesNotContain(p, AppCore.JobList);
                }
            });
            Ayar.WriteSetting("ABilgiGetir", 1);
        }

        [Fact]
        public void Onizleme_CokSayidaSekmeOncesiSorarSecimYoksaUyarir()
        {
            Liste l = Ortam.Ui(() => new Liste());
            int n = Ortam.Ui(() => AppCore.MainTabs.TabCount);
            // An empty Liste has nothing checked, so a warning comes instead of a tab.
            Ortam.Ui(() => AppCore.onizleme(AppCore.DownloadTab, l));
            Assert.True(Ortam.MesajVar("Lütfen seçim yapın veya dosyaya çift tıklayın"));
            // Answering No to every question declines opening six tabs; the finally block restores
            // Ortam's usual answers.
            Ortam.Cevap = s => DialogResult.No;
            try
            {
                Ortam.Ui(() =>
                {
                    for (int i = 0; i < 6; i++) l.Items.Add(new ListViewItem(new[] { "http://a.org/" + i + ".pdf", i + ".pdf", "", "", "" }) { Checked = true });
                    AppCore.onizleme(AppCore.DownloadTab, l);
                });
            }
            finally
            {
                Ortam.Cevap = s => s.StartsWith("Değişiklerin") ? DialogResult.No : DialogResult.Yes;
            }
            Assert.True(Ortam.MesajVar("Çok sayıda sekme açılacak, emin misiniz?"));
            // No tab was added after the No answer.
            Assert.Equal(n, Ortam.Ui(() => AppCore.MainTabs.TabCount));
        }

        [Fact]
        public void Onizleme_KutuphaneKlasoruKutuphanedeAcilirSabitSekmeKapanmaz()
        {
            string alt = Path.Combine(Ortam.Kutuphane, "alt");
            Ortam.Ui(() =>
            {
                // A folder item previewed from LibraryTab opens in the library itself, moving
                // FolderWatcher to alt.
                AppCore.onizleme(AppCore.LibraryTab, AppCore.CreateFolderItem("alt", alt));
                Assert.Equal(alt, AppCore.FolderWatcher.Path);
                AppCore.klasorAc(Ortam.Kutuphane);
                // Tab 1 is the library tab; selecting it and closing must leave it in place.
                AppCore.sekmeGec(1);
                AppCore.sekmeKapat();
                Assert.Same(AppCore.LibraryTab, AppCore.MainTabs.TabPages[1]);
            });
        }
    }
}
