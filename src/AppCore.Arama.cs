using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace melsario
{
    public static partial class AppCore
    {
        /// <summary>What a search tab remembers between its Daha Fazla calls.</summary>
        class AramaDurum
        {
            public string tur;
            public int sonraki = 1;
            public HashSet<string> linkler = new HashSet<string>();
        }

        public static void Search()
        {
            string konu = SearchTextBox.Text.Trim();
            if (konu == "")
            {
                ShowWarning("Lütfen aramak istediğiniz konuyu yazın");
                return;
            }
            Sekme s = new Sekme();
            s.Text = s.aranan = konu;
            s.Resim = s.ImageKey = "arama";
            s.Tag = new AramaDurum { tur = turler[Math.Max(0, FileTypeBox.SelectedIndex)] };

            Liste l = new Liste();
            l.tpOnce = s;
            l.aranan = konu;
            foreach (ColumnHeader c in DownloadList.Columns) l.Columns.Add(c.Text);
            l.cms.Items.Add(menu("Önizleme", "onizleme", delegate { onizleme(s, l.sag); }));
            l.cms.Items.Add(menu("Kopyala", "kopyala", delegate { panoYaz(); gorevler(l, gorev.kopyala, l.sag, true); }));
            l.cms.Items.Add(new ToolStripSeparator());
            l.cms.Items.Add(menu("İndir", "indir", delegate { gorevler(l, gorev.basla, l.sag, true); }));
            l.cms.Items.Add(tumunuSecButon(l));

            ToolStrip ts = new ToolStrip();
            ts.Items.Add(s.ProgressBar);
            ts.Items.Add(tumunuSecButon(l, true));
            ts.Items.Add(new ToolStripSeparator());
            ts.Items.Add(dugme("İndir", "indir", delegate { gorevler(l, gorev.basla); }));
            ts.Items.Add(dugme("Önizleme", "onizleme", delegate { onizleme(s, l); }));
            ts.Items.Add(dugme("Kopyala", "kopyala", delegate { gorevler(l, gorev.kopyala); }));
            ts.Items.Add(new ToolStripSeparator());
            ts.Items.Add(dugme("Daha Fazla", "dahafazla", delegate { ara(s, l); }));
            ts.Items.Add(hakkindaButon());
            sekmeEkle(s, ts, l);
            ara(s, l);
        }

        static ToolStripButton dugme(string yazi, string resim, EventHandler tik)
        {
            ToolStripButton b = new ToolStripButton();
            b.ImageKey = resim;
            SetButtonText(b, yazi);
            b.Click += tik;
            return b;
        }

        static ToolStripMenuItem menu(string yazi, string resim, EventHandler tik)
        {
            ToolStripMenuItem m = new ToolStripMenuItem(StringTranslator.Translate(yazi));
            m.ImageKey = resim;
            m.Click += tik;
            return m;
        }

        /// <summary>Adds a result or preview tab with its tool strip and content.</summary>
        static void sekmeEkle(Sekme s, ToolStrip ts, Control c)
        {
            ts.ImageList = resimler;
            s.Controls.Add(ts);
            s.Controls.Add(c);
            s.ToolStrip = ts;
            s.Content = c;
            MainTabs.TabPages.Add(s);
            if (Ayar.okuBool("OSekmeyeGec")) MainTabs.SelectedTab = s;
        }

        /// <summary>
        /// Fetches the next ASonucMiktar results of the tab's search, page by page from where the
        /// last call stopped, and adds them as rows.
        /// </summary>
        static void ara(Sekme s, Liste l)
        {
            AramaDurum d = (AramaDurum)s.Tag;
            int miktar = Ayar.ReadInt("ASonucMiktar");
            Islem tum = new Islem("Arama (Tüm)", s.aranan + " (" + d.tur + ")", Ayar.ReadInt("TDosyaAramaTum"), s);
            tum.DoWork += delegate
            {
                List<ListViewItem> yeni = new List<ListViewItem>();
                bool devam = true;
                while (devam && yeni.Count < miktar)
                {
                    string adres = string.Format(aramaAdresi, Uri.EscapeDataString(s.aranan), d.tur, miktar - yeni.Count, d.sonraki);
                    string sayfa = null;
                    Islem tekil = new Islem("Arama (Tekil)", adres, Ayar.ReadInt("TDosyaArama"), s);
                    tekil.DoWork += delegate { sayfa = arkada(() => metinGetir(adres)); };
                    if (altIslem(tum, tekil) && sayfa != null)
                    {
                        devam = false;
                        foreach (string[] b in baglantilar(sayfa, d.tur))
                        {
                            if (yeni.Count >= miktar) break;
                            d.sonraki++;
                            if (d.linkler.Add(b[0]))
                            {
                                ListViewItem r = new ListViewItem(new string[] { b[0], dosyaAdi(b[0]), "", "", "" });
                                r.ToolTipText = b[1];
                                yeni.Add(r);
                                devam = true;
                            }
                        }
                    }
                    else devam = false;
                }
                ui(() => l.Items.AddRange(yeni.ToArray()));
                if (yeni.Count > 0 && Ayar.okuBool("ABilgiGetir")) bilgiGetir(s, l, yeni, d.tur);
            };
            tum.Basla();
        }

        /// <summary>Runs a sub-job of ust and waits for it; true when it succeeded.</summary>
        static bool altIslem(Islem ust, Islem alt)
        {
            ust.altIslemler.Add(alt);
            alt.Basla();
            while (alt.bitirilmedi) Thread.Sleep(50);
            return alt.tamam;
        }

        /// <summary>
        /// Runs f on a thread of its own while the job's worker waits for it, so that stopping the
        /// job (Islem.Bitir aborts the worker) never stops a thread inside a web request; loops in
        /// f end once the job is finished (bitirilmedi), as Mono clears CancellationPending when
        /// the aborted worker completes.
        /// </summary>
        static T arkada<T>(Func<T> f)
        {
            T sonuc = default(T);
            Exception hata = null;
            Thread th = new Thread(() =>
            {
                try { sonuc = f(); }
                catch (Exception ex) { hata = ex; }
            });
            ayarla(th);
            th.Start();
            while (th.IsAlive) Thread.Sleep(50);
            if (hata != null) throw hata;
            return sonuc;
        }

        static string metinGetir(string adres)
        {
            using (WebClient w = new WebClient())
            {
                w.Encoding = Encoding.UTF8;
                w.Headers[HttpRequestHeader.UserAgent] = "Mozilla/5.0";
                return w.DownloadString(adres);
            }
        }

        /// <summary>
        /// The distinct absolute http, https or ftp links of a page that point to a file of type
        /// tur, each with its link text (the title; the file name when the text is empty).
        /// </summary>
        public static List<string[]> baglantilar(string sayfa, string tur)
        {
            List<string[]> l = new List<string[]>();
            foreach (Match m in Regex.Matches(sayfa, "<a\\s[^>]*?href\\s*=\\s*[\"']([^\"']+)[\"'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string adres = HttpUtility.HtmlDecode(m.Groups[1].Value).Trim();
                Uri u;
                if (!Uri.TryCreate(adres, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https" && u.Scheme != "ftp")) continue;
                if (uzantiBul(u.AbsolutePath) != tur || l.Exists(x => x[0] == adres)) continue;
                string baslik = HttpUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]*>", "")).Trim();
                l.Add(new string[] { adres, baslik == "" ? dosyaAdi(adres) : baslik });
            }
            return l;
        }

        public static string dosyaAdi(string adres)
        {
            try { return Uri.UnescapeDataString(Path.GetFileName(new Uri(adres).AbsolutePath)); }
            catch { return adres; }
        }

        /// <summary>A HEAD request (the file size request for ftp).</summary>
        static WebResponse basIste(string adres)
        {
            WebRequest r = WebRequest.Create(adres);
            r.Method = r is HttpWebRequest ? "HEAD" : WebRequestMethods.Ftp.GetFileSize;
            return r.GetResponse();
        }

        /// <summary>Name, server, size and type of each row, each step a timed job of its own.</summary>
        static void bilgiGetir(Sekme s, Liste l, List<ListViewItem> satirlar, string tur)
        {
            Islem tum = new Islem("Bilgi getirme (Tüm)", s.aranan + " (" + satirlar.Count + ")", Ayar.ReadInt("TDosyaBilgiTum"), s);
            tum.DoWork += delegate
            {
                foreach (ListViewItem r in satirlar)
                {
                    bilgiAdim(tum, "Dosya adı getirme", "TDosyaAd", s, r, h => r.SubItems[1].Text = dosyaAdi(h.ResponseUri.ToString()));
                    bilgiAdim(tum, "Sunucu bilgisi getirme", "TDosyaSunucu", s, r, h => r.SubItems[2].Text = h.Headers["Server"] ?? "");
                    bilgiAdim(tum, "Boyut bilgisi getirme", "TDosyaBoyut", s, r, h => r.SubItems[3].Text = Birim(h.ContentLength));
                    bilgiAdim(tum, "Dosya bilgisi getirme", "TDosyaBilgi", s, r, h =>
                    {
                        if (turFarkli(tur, h.ContentType))
                        {
                            r.SubItems[4].Text = StringTranslator.Translate("Tür farklı");
                            r.ForeColor = renkG;
                            if (Ayar.okuBool("FAsagiTasi") && r.ListView != null)
                            {
                                l.Items.Remove(r);
                                l.Items.Add(r);
                            }
                        }
                    });
                }
            };
            tum.Basla();
        }

        static void bilgiAdim(Islem ust, string ad, string ayar, Sekme s, ListViewItem r, Action<WebResponse> a)
        {
            string adres = r.Text;
            Islem i = new Islem(ad, adres, Ayar.ReadInt(ayar), s);
            i.DoWork += delegate
            {
                try
                {
                    arkada(() =>
                    {
                        using (WebResponse h = basIste(adres)) ui(() => a(h));
                        return true;
                    });
                }
                catch (Exception ex)
                {
                    // Islem.Bitir aborts a step when it or the whole fetch times out (or its tab,
                    // rows and all, is closed): the row shows the timeout, not the abort.
                    if (ex is ThreadAbortException) ex = CreateError("İşlem zaman aşımına uğradı");
                    ui(() => durumYaz(r, StringTranslator.Translate("Hata") + ": " + ex.Message));
                    throw;
                }
            };
            altIslem(ust, i);
        }

        /// <summary>True when a served Content-Type is known and is not the one of type tur.</summary>
        public static bool turFarkli(string tur, string icerikTuru)
        {
            int i = Array.IndexOf(turler, tur);
            return i >= 0 && gecerli(icerikTuru) && icerikTuru.ToLowerInvariant().IndexOf(turTipleri[i]) < 0;
        }
    }
}
