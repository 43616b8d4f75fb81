/*
 * Drives the search from beginning to end through the window's own controls and checks the
 * results. Ara fills the subject box and type box, clicks the search button and returns the list
 * of the results tab it adds. Because results and details arrive from jobs, the facts check their
 * conditions through Ortam.Bekle before asserting. Facts in the program collection run one at a
 * time, so the settings and addresses they change and then restore in finally blocks do not
 * collide. The last two facts call the link parser and the type check directly.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using melsario;
using Xunit;

namespace belgeindir.Tests
{
    [Collection("program")]
    public class AramaTests
    {
        public static Liste Ara(string konu, string tur)
        {
            // The tab count before the click identifies the new results tab as the page at index
            // n.
            int n = Ortam.Ui(() => AppCore.MainTabs.TabCount);
            Ortam.Ui(() =>
            {
                AppCore.SearchTextBox.Text = konu;
                // The type is chosen by its index in turler, so the box's items must follow
                // turler's order.
                AppCore.FileTypeBox.SelectedIndex = Array.IndexOf(AppCore.turler, tur);
                AppCore.SearchButton.PerformClick();
            });
            Ortam.Bekle(() => AppCore.MainTabs.TabCount == n + 1);
            return Ortam.Ui(() => (Liste)((Sekme)AppCore.MainTabs.TabPages[n]).Content);
        }

        [Fact]
        public void Arama_KonuyuTutanDosyalariBilgileriyleListeler()
        {
            Ayar.WriteSetting("ASonucMiktar", 10);
            Ayar.WriteSetting("ABilgiGetir", 1);
            Liste l = Ara("ekonomi", "pdf");
            // Three matching PDFs are expected. The third is marked "Tür farklı" because of its
            // served type, and a filled size column on the first row shows that the details have
            // arrived.
            Ortam.Bekle(() => l.Items.Count == 3 && l.Items[2].SubItems[4].Text == "Tür farklı" && l.Items[0].SubItems[3].Text != "");
            Ortam.Ui(() =>
            {
                Assert.Equal("ekonomi", ((Sekme)l.tpOnce).aranan);
                Assert.Equal(5, l.Columns.Count);
                Assert.Equal(new[] { "ekonomi-kitabi.pdf", "ekonomi-raporu.pdf", "ekonomi-sozlugu.pdf" }, l.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                Assert.Equal("Ekonomi Raporu 2026", l.Items[1].ToolTipText);
                Assert.Equal("133 B", l.Items[1].SubItems[3].Text);
                Assert.Equal("stub-sunucu", l.Items[1].SubItems[2].Text);
                Assert.Equal(AppCore.renkG, l.Items[2].ForeColor);
                Assert.NotEqual(AppCore.renkG, l.Items[1].ForeColor);
            });
        }

        [Fact]
        public void Arama_BosKonuUyarirHicbirSeyTutmayanBosListeVerir()
        {
            // A blank subject only warns. After that, a subject that no file holds must still log
            // a completed task, fill the bar and leave no rows.
            Ortam.Ui(() => { AppCore.SearchTextBox.Text = " "; AppCore.Search(); });
            Assert.True(Ortam.MesajVar("Lütfen aramak istediğiniz konuyu yazın"));
            Liste l = Ara("zzyzx", "pdf");
            Ortam.Bekle(() => Ortam.LogVar("Tamamlandı") && ((Sekme)l.tpOnce).ProgressBar.Value == 100);
            Assert.Equal(0, Ortam.Ui(() => l.Items.Count));
        }

        [Fact]
        public void BilgiGetir_ZamanAsimindaSatirZamanAsiminiGosterir()
        {
            // Port 0 lets the system pick a free port; the listener is stopped so that
            // HttpListener can take the port.
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            string kok = "http://127.0.0.1:" + ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            HttpListener h = new HttpListener();
            h.Prefixes.Add(kok + "/");
            h.Start();
            // Answers the search with a link to itself, and never its HEAD.
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c = h.GetContext();
                    // HEAD requests are never answered, so fetching the link's details can only
                    // end in a timeout.
                    if (c.Request.HttpMethod == "HEAD") continue;
                    byte[] b = Encoding.UTF8.GetBytes("<a href=\"" + kok + "/yavas.pdf\">Yavaş</a>");
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
            string arama = AppCore.aramaAdresi;
            // Searches go to this listener during the fact; the finally block puts the configured
            // address back.
            AppCore.aramaAdresi = kok + "/ara?q={0}&tur={1}&adet={2}&bas={3}";
            // TDosyaAd is lowered for this fact and set back in finally.
            Ayar.WriteSetting("TDosyaAd", 1);
            try
            {
                Liste l = Ara("yavas", "pdf");
                Ortam.Bekle(() => l.Items.Count == 1 && l.Items[0].SubItems[4].Text != "");
                Assert.Equal("Hata: İşlem zaman aşımına uğradı", Ortam.Ui(() => l.Items[0].SubItems[4].Text));
                Ortam.Ui(() => AppCore.sekmeKapat());

                // The time limit ends only the run it was started for, not a quick restart.
                Islem p = new Islem("Klasör listeleme", "tekrar", 2000, AppCore.LibraryTab) { tekrarlanabilir = true };
                int n = 0;
                // Only the second run is slow, and it starts two seconds after the first. The
                // final assertion expects that restart to complete.
                p.DoWork += delegate { if (++n == 2) Thread.Sleep(4000); };
                Ortam.Ui(() => p.Basla());
                Thread.Sleep(2000);
                Ortam.Ui(() => p.Basla());
                Ortam.Bekle(() => !p.bitirilmedi);
                // p is taken out of the shared job list so that later facts do not see it.
                AppCore.JobList.Remove(p);
                Assert.True(p.tamam);
            }
            finally
            {
                AppCore.aramaAdresi = arama;
                Ayar.WriteSetting("TDosyaAd", 5000);
            }
        }

        [Fact]
        public void DahaFazla_SonrakiSonuclariEkler()
        {
            // With two results per page, the third PDF can only be reached through Daha Fazla,
            // which must append it as row 2.
            Ayar.WriteSetting("ASonucMiktar", 2);
            Ayar.WriteSetting("ABilgiGetir", 0);
            try
            {
                Liste l = Ara("ekonomi", "pdf");
                Ortam.Bekle(() => l.Items.Count == 2);
                Ortam.Ui(() => ((Sekme)l.tpOnce).ToolStrip.Items.Cast<ToolStripItem>().First(b => b.ToolTipText == "Daha Fazla").PerformClick());
                Ortam.Bekle(() => l.Items.Count == 3);
                Assert.Equal("ekonomi-sozlugu.pdf", Ortam.Ui(() => l.Items[2].SubItems[1].Text));
            }
            finally
            {
                Ayar.WriteSetting("ASonucMiktar", 10);
                Ayar.WriteSetting("ABilgiGetir", 1);
            }
        }

        [Fact]
        public void Baglantilar_MutlakVeTurunTutanTekilBaglantilariBasligiylaAlir()
        {
            // The page mixes a relative link, upper-case tags and extension, a link of another
            // type, a repeated address and a link with no text.
            string sayfa = "<a href=\"/ara?bas=2\">Sonraki</a><A class=x HREF='http://a.org/x/Rapor%20Bir.PDF?v=1'><b>Rapor</b> &amp; Ek</A>"
                + "<a href=\"http://a.org/y.doc\">Doc</a><a href=\"http://a.org/x/Rapor%20Bir.PDF?v=1\">Tekrar</a><a href=\"ftp://b.org/z.pdf\"></a>";
            var l = AppCore.baglantilar(sayfa, "pdf");
            // Expected: the relative and .doc links are dropped, the repeated address is kept
            // once, entities in the text are decoded, and an empty text is replaced by the file
            // name.
            Assert.Equal(2, l.Count);
            Assert.Equal(new[] { "http://a.org/x/Rapor%20Bir.PDF?v=1", "Rapor & Ek" }, l[0]);
            Assert.Equal(new[] { "ftp://b.org/z.pdf", "z.pdf" }, l[1]);
        }

        [Fact]
        public void TurFarkli_YalnizBilinenVeBaskaTurdeDogru()
        {
            // Only a known Content-Type that differs counts as a mismatch; a missing type does
            // not, and a full type containing the expected part matches.
            Assert.False(AppCore.turFarkli("pdf", "application/pdf"));
            Assert.True(AppCore.turFarkli("pdf", "text/html; charset=utf-8"));
            Assert.False(AppCore.turFarkli("doc", null));
            Assert.False(AppCore.turFarkli("ppt", "application/vnd.ms-powerpoint"));
        }
    }
}
