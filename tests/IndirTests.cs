/*
 * Runs downloads end to end against the local HTTP server Ortam starts and compares each saved
 * file byte for byte with its copy in the ornekler folder. Downloads start through AppCore.indir,
 * AppCore.gorevler or the toolbar buttons, and each DownloadList row is found by its address. The
 * tests treat a non-null row Tag, holding the saved path, as the sign that the file is written,
 * and read the row's state from column 4. Settings written with Ayar.WriteSetting choose the part
 * count, the subfolder, the naming and the queue size. The last tests call the part-splitting,
 * name-formatting and job-renumbering helpers directly.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using melsario;
using Xunit;

namespace belgeindir.Tests
{
    [Collection("program")]
    public class IndirTests
    {
        /// <summary>
        /// The last matching row is taken because the same address can be added more than once, as
        /// the repeat download in the queue test does.
        /// </summary>
        static ListViewItem Satir(string adres)
        {
            return Ortam.Ui(() => AppCore.DownloadList.Items.Cast<ListViewItem>().Last(i => i.Text == adres));
        }

        static string Adres(string dosya)
        {
            // Builds a file address on the same local server by replacing the /surum path of the
            // update address with /belgeler/ and the file name.
            return AppCore.guncellemeAdresi.Replace("/surum", "/belgeler/" + dosya);
        }

        static void AyniMi(string dosya, ListViewItem satir)
        {
            // Reads the saved path from the row's Tag on the program's thread and compares the
            // whole file with the sample of the same name.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Ortam.Ornekler, dosya)), File.ReadAllBytes((string)Ortam.Ui(() => satir.Tag)));
        }

        [Fact]
        public void Indir_SonucuParcalarHalindeKonuKlasorunePaylasilanAdlaIndirir()
        {
            // Three parts per download, and DKategori 1 puts the file in a folder named after the
            // search, as the expected path below shows, with a file name taken from the result
            // title.
            Ayar.WriteSetting("DParcaSayi", 3);
            Ayar.WriteSetting("DKategori", 1);
            Ayar.WriteSetting("IDosyaAdBaslik", 1);
            Ayar.WriteSetting("ITur", 4);
            // AramaTests.Ara searches the local server; exactly one result is expected before it
            // is checked and started.
            Liste l = AramaTests.Ara("ekonomi raporu", "pdf");
            Ortam.Bekle(() => l.Items.Count == 1);
            Ortam.Ui(() => { l.Items[0].Checked = true; AppCore.gorevler(l, AppCore.gorev.basla); });
            ListViewItem d = Satir(Adres("ekonomi-raporu.pdf"));
            Ortam.Bekle(() => d.Tag != null && d.SubItems[4].Text == "Tamamlandı");
            Assert.Equal(Path.Combine(Ortam.Kutuphane, "ekonomi raporu", "ekonomi_raporu_2026.pdf"), Ortam.Ui(() => d.Tag));
            AyniMi("ekonomi-raporu.pdf", d);
            // renkY is the colour expected on a completed row.
            Assert.Equal(AppCore.renkY, Ortam.Ui(() => d.ForeColor));
            // A Birleştiriliyor log entry is expected from joining the parts into one file.
            Assert.True(Ortam.LogVar("Birleştiriliyor"));

            // Starting the finished row again is refused, and the reason appears in its state
            // column.
            Ortam.Ui(() => AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.basla, d, true));
            Ortam.Bekle(() => d.SubItems[4].Text.Contains("İşlem zaten tamamlandığı için başlatılamadı"));
        }

        [Fact]
        public void Kuyruk_TekTekIndirirVarolaniTekrarIndirmez()
        {
            // DMiktar 1 lets one download run at a time, so the third file is still Beklemede
            // right after the start calls.
            Ayar.WriteSetting("DMiktar", 1);
            Ayar.WriteSetting("IDosyaAdBaslik", 0);
            Ayar.WriteSetting("ITur", 3);
            string[] dosyalar = { "ekonomi-kitabi.pdf", "osmanli-tarihi.pdf", "dilekce-ornegi.doc" };
            try
            {
                ListViewItem[] d = Ortam.Ui(() =>
                {
                    foreach (string f in dosyalar) AppCore.indir(null, new ListViewItem(Adres(f)));
                    ListViewItem[] s = dosyalar.Select(f => Satir(Adres(f))).ToArray();
                    // İndir on a running or waiting row leaves it as it is.
                    AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.basla, s[0], false);
                    AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.basla, s[2], false);
                    return s;
                });
                Assert.Equal("Beklemede", Ortam.Ui(() => d[2].SubItems[4].Text));
                // Sixty seconds allows for three downloads that run one after another.
                Ortam.Bekle(() => d.All(i => i.Tag != null), 60000);
                for (int i = 0; i < 3; i++) AyniMi(dosyalar[i], d[i]);
                // The extra pause lets the state columns settle after the last Tag is set, before
                // every row is expected to read Tamamlandı.
                Thread.Sleep(1500);
                Assert.All(d, i => Assert.Equal("Tamamlandı", Ortam.Ui(() => i.SubItems[4].Text)));
                // With these settings the file is saved under its own name directly in the library
                // folder.
                Assert.True(File.Exists(Path.Combine(Ortam.Kutuphane, "osmanli-tarihi.pdf")));

                // Adding an address whose file already exists is not downloaded again; the new row
                // reports it in its state column.
                Ortam.Ui(() => AppCore.indir(null, new ListViewItem(Adres("osmanli-tarihi.pdf"))));
                ListViewItem tekrar = Satir(Adres("osmanli-tarihi.pdf"));
                Ortam.Bekle(() => tekrar.SubItems[4].Text.Contains("Dosya zaten indirildi"));
            }
            finally
            {
                // Restores DMiktar to 5 even when an assertion fails, so later tests run several
                // downloads at once.
                Ayar.WriteSetting("DMiktar", 5);
            }
        }

        [Fact]
        public void DuraklatVeDurdur_IndirmeyiBekletirIptalEderYenidenBaslatir()
        {
            // A second Sunucu on its own free port serves this test; port 0 lets the system
            // choose, and the listener is stopped so the port is free for the server.
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int port = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            new melsario.stubs.Sunucu(port, Ortam.Ornekler, 30).Baslat();
            string adres = "http://127.0.0.1:" + port + "/belgeler/ekonomi-kitabi.pdf";
            Ayar.WriteSetting("DKategori", 1);
            // The first argument names the subfolder, yavas here, which is where the .part files
            // are then looked for.
            Ortam.Ui(() => AppCore.indir("yavas", new ListViewItem(adres)));
            ListViewItem d = Satir(adres);
            // Waits until the state shows a percentage, so data is flowing before the pause.
            Ortam.Bekle(() => d.SubItems[4].Text.StartsWith("%"));
            // Only this row is left checked so the Pause button acts on it alone.
            Ortam.Ui(() => { AppCore.DownloadList.Items.Cast<ListViewItem>().ToList().ForEach(i => i.Checked = i == d); AppCore.PauseButton.PerformClick(); });
            Assert.Equal("Duraklatıldı", Ortam.Ui(() => d.SubItems[4].Text));
            Thread.Sleep(1000);
            // While paused, the summed size of the .part files must not grow over the following
            // second.
            long boyut = Directory.GetFiles(Path.Combine(Ortam.Kutuphane, "yavas"), "*.part").Sum(f => new FileInfo(f).Length);
            Thread.Sleep(1000);
            Assert.Equal(boyut, Directory.GetFiles(Path.Combine(Ortam.Kutuphane, "yavas"), "*.part").Sum(f => new FileInfo(f).Length));

            // İndir resumes the paused row; the result must match the sample and no .part file may
            // remain.
            Ortam.Ui(() => AppCore.DownloadButton.PerformClick());
            Ortam.Bekle(() => d.Tag != null, 60000);
            AyniMi("ekonomi-kitabi.pdf", d);
            // The resumed download was counted once, so the tab's bar reaches the end.
            Assert.Equal(100, Ortam.Ui(() => AppCore.DownloadTab.ProgressBar.Value));
            Assert.Empty(Directory.GetFiles(Path.Combine(Ortam.Kutuphane, "yavas"), "*.part"));

            // A stopped download stops every part; İndir starts it again.
            Ortam.Ui(() => AppCore.indir("durdur", new ListViewItem(adres)));
            d = Satir(adres);
            Ortam.Bekle(() => d.SubItems[4].Text.StartsWith("%"));
            // Stop shows İptal edildi at once; the half-second wait lets running parts end before
            // the sizes are compared.
            Ortam.Ui(() => { AppCore.DownloadList.Items.Cast<ListViewItem>().ToList().ForEach(i => i.Checked = i == d); AppCore.StopButton.PerformClick(); });
            Assert.Equal("İptal edildi", Ortam.Ui(() => d.SubItems[4].Text));
            Thread.Sleep(500);
            boyut = Directory.GetFiles(Path.Combine(Ortam.Kutuphane, "durdur"), "*.part").Sum(f => new FileInfo(f).Length);
            Thread.Sleep(1000);
            Assert.Equal(boyut, Directory.GetFiles(Path.Combine(Ortam.Kutuphane, "durdur"), "*.part").Sum(f => new FileInfo(f).Length));
            // İndir starts the cancelled row again, and the finished file must still match the
            // sample.
            Ortam.Ui(() => AppCore.DownloadButton.PerformClick());
            Ortam.Bekle(() => d.Tag != null, 60000);
            AyniMi("ekonomi-kitabi.pdf", d);
        }

        [Fact]
        public void Ekle_GecerliAdresiIndirirGecersizdeUyarir()
        {
            Ortam.Girisler.Enqueue("abc");
            // "abc" is not a valid address, so a warning is recorded instead of a download.
            AppCore.girisIndir("abc");
            Assert.True(Ortam.MesajVar("Lütfen geçerli bir giriş yapın"));
            // AddButton takes its address from the AppCore.Giris prompt, which Ortam answers from
            // the Girisler queue.
            Ortam.Girisler.Enqueue(Adres("ekonomi-sunumu.ppt"));
            Ortam.Ui(() => AppCore.AddButton.PerformClick());
            Ortam.Bekle(() => AppCore.DownloadList.Items.Cast<ListViewItem>().Any(i => i.Text == Adres("ekonomi-sunumu.ppt") && i.Tag != null));
        }

        [Fact]
        public void Gorevler_SecimYoksaUyarir()
        {
            Ortam.Ui(() =>
            {
                // Unchecking every row makes Delete run with nothing selected.
                foreach (ListViewItem i in AppCore.DownloadList.Items) i.Checked = false;
                AppCore.DeleteButton.PerformClick();
            });
            Assert.True(Ortam.MesajVar("Lütfen seçim yapın"));
        }

        [Fact]
        public void Parcala_AraliklarBitisikSonuncuKalaniAlir()
        {
            // parcala(10, 3) gives bytes 0-2, 3-5 and 6-9: 10/3 = 3 bytes per part, and the last
            // part takes the remaining 4.
            var p = AppCore.parcala(10, 3);
            Assert.Equal(new[] { 0, 3, 6 }, p.Select(i => i.veriBas));
            Assert.Equal(new[] { 2, 5, 9 }, p.Select(i => i.veriSon));
            Assert.Equal(4, p[2].boyutParca);
            // A length of -1 gives a single part ending at -1, and 2 bytes split five ways give
            // only 2 parts.
            var b = AppCore.parcala(-1, 3);
            Assert.Single(b);
            Assert.Equal(-1, b[0].veriSon);
            Assert.Equal(2, AppCore.parcala(2, 5).Count);
        }

        [Fact]
        public void AdBicimle_AyarSayfasindakiSekizOrnegiVerir()
        {
            // Each style index 0-7 turns "ahmet_YILMAZ " into one sample from the settings page:
            // the trailing space is dropped, the underscore becomes each style's separator, and
            // the case changes, with Turkish ı in the mixed-case form.
            string[] beklenen = { "Ahmet YILMAZ", "Ahmet Yılmaz", "ahmet.yilmaz", "ahmet-yilmaz", "ahmet_yilmaz", "ahmet+yilmaz", "ahmet yilmaz", "ahmet,yilmaz" };
            for (int i = 0; i < 8; i++) Assert.Equal(beklenen[i], AppCore.adBicimle("ahmet_YILMAZ ", i));
        }

        [Fact]
        public void IndirmelerSil_SonrakiSiralariOneAlir()
        {
            // Three download jobs with sira 0, 1 and 2; removing the first sets its own sira to -1
            // and moves the others up to 0 and 1.
            Islem[] p = Enumerable.Range(0, 3).Select(i => new Islem("Dosya indirme", "k" + i, 0, null) { indirme = true, sira = i }).ToArray();
            AppCore.indirmelerSil(p[0]);
            Assert.Equal(new[] { -1, 0, 1 }, p.Select(i => i.sira));
            // Removes each job from AppCore.JobList so the shared list is left as it was for other
            // tests.
            p.ToList().ForEach(i => AppCore.JobList.Remove(i));
        }
    }
}
