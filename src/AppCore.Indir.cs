/*
 * Manages the download library: each download gets a row in DownloadList and a "Dosya indirme" job
 * that holds a place in a shared queue numbered from 0, with siraKilit guarding those places. The
 * job sends a HEAD request, picks the folder and file name, and splits the size into byte ranges
 * with parcala. It then runs one timed sub-job per range, each writing its own part file, polls
 * their progress into the row, and finally joins the parts into the target file. The gorevler
 * overloads apply the row commands (start, pause, stop, delete, copy) to those jobs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace melsario
{
    public static partial class AppCore
    {
        /// <summary>
        /// Guards the queue places (sira) of download jobs, so that taking a new place and closing
        /// the gap left by a finished one cannot interleave.
        /// </summary>
        static readonly object siraKilit = new object();

        /// <summary>
        /// Downloads a result row (or a row holding only an address) into the library: a row in
        /// DownloadList and a queued "Dosya indirme" job for it.
        /// </summary>
        public static void indir(string aranan, ListViewItem item)
        {
            // The row and the job are made on the UI thread, as callers such as the update check's
            // worker run off it.
            ui(() =>
            {
                string adres = item.Text;
                // A row holding only an address (typed in, or an update) has no name column, so
                // the name comes from the address's last path segment.
                ListViewItem d = new ListViewItem(new string[] { adres, item.SubItems.Count > 1 ? item.SubItems[1].Text : dosyaAdi(adres), "", "", "" });
                d.ToolTipText = item.ToolTipText;
                DownloadList.Items.Add(d);
                // item is passed as the job's first row only while it still sits in a list; both
                // rows are recolored once the file is whole.
                Islem p = new Islem("Dosya indirme", adres, 0, DownloadTab, item.ListView != null ? item : null, d);
                p.indirme = p.tekrarlanabilir = p.tamamsaTekrarlama = true;
                p.sira = siraAl();
                p.DoWork += delegate { dosyaIndir(p, aranan, adres, item.ToolTipText); };
                p.Basla();
                if (!Ayar.okuBool("DAramaSekmesindeKal")) sekmeGec(DownloadTab);
            });
        }

        /// <summary>The next place in the download queue: after every running or waiting one.</summary>
        static int siraAl()
        {
            // Counts the downloads that hold a place; with places 0, 1 and 2 taken, the new one
            // gets 3.
            lock (siraKilit) return JobList.FindAll(j => j != null && j.indirme && j.sira >= 0).Count;
        }

        /// <summary>A download has finished: every later one moves up a place.</summary>
        public static void indirmelerSil(Islem p)
        {
            lock (siraKilit)
            {
                // A download already off the queue (sira -1) leaves the others as they are, so a
                // second call does nothing. Example: with places 0, 1 and 2, ending the one at 1
                // moves the one at 2 to 1.
                if (p.sira < 0) return;
                foreach (Islem j in JobList.ToArray())
                    if (j != null && j.indirme && j.sira > p.sira) j.sira--;
                p.sira = -1;
            }
        }

        static void dosyaIndir(Islem p, string aranan, string adres, string baslik)
        {
            long boyut = -1;
            bool parcali = false;
            // An address with no extension in its path takes the one matching the served
            // Content-Type, or none at all.
            string uzanti = uzantiBul(new Uri(adres).AbsolutePath);
            using (WebResponse h = arkada(() => basIste(adres)))
            {
                boyut = h.ContentLength;
                // Parts are fetched separately only when the size is known and the reply says the
                // server serves byte ranges.
                parcali = boyut > 0 && (h.Headers["Accept-Ranges"] ?? "").Contains("bytes");
                if (uzanti == "") uzanti = turBul(h.ContentType);
                ui(() =>
                {
                    p.lvi2.SubItems[2].Text = h.Headers["Server"] ?? "";
                    p.lvi2.SubItems[3].Text = Birim(boyut);
                });
            }

            string klasor = GKlasor;
            // DKategori puts downloads from a search into a subfolder named after the search term;
            // typed addresses pass no term.
            if (Ayar.okuBool("DKategori") && gecerli(aranan)) klasor = Path.Combine(klasor, dosyaAdiTemizle(aranan));
            Directory.CreateDirectory(klasor);
            // The link text becomes the name only when IDosyaAdBaslik is on; otherwise the
            // address's file name without its extension is used. Either one is then cleaned and
            // styled by ITur before the extension is added.
            string ad = Ayar.okuBool("IDosyaAdBaslik") && gecerli(baslik) ? baslik : Path.GetFileNameWithoutExtension(dosyaAdi(adres));
            string hedef = Path.Combine(klasor, adBicimle(dosyaAdiTemizle(ad), Ayar.ReadInt("ITur")) + (uzanti == "" ? "" : "." + uzanti));
            ui(() => p.lvi2.SubItems[1].Text = Path.GetFileName(hedef));
            // An existing file is never overwritten; the job fails with this message.
            if (File.Exists(hedef)) throw CreateError("Dosya zaten indirildi");

            List<Indir> parcalar = parcala(boyut, parcali ? Ayar.ReadInt("DParcaSayi") : 1);
            // Sub-jobs left from an earlier run of this job are dropped before the new ones are
            // added.
            p.altIslemler.Clear();
            foreach (Indir i in parcalar)
            {
                Indir parca = i;
                // A part's time limit grows with its size, at TIndirKB per started kilobyte: a
                // 10,240-byte part gets 11 × TIndirKB, capped at int.MaxValue. A download of
                // unknown size gets TIndirBilinmeyen.
                int sure = boyut > 0 ? (int)Math.Min(int.MaxValue, (parca.boyutParca / 1024 + 1) * (long)Ayar.ReadInt("TIndirKB")) : Ayar.ReadInt("TIndirBilinmeyen");
                Islem alt = new Islem("Parça indirme", adres + " (" + (parca.Index + 1) + "/" + parca.parcaSayi + ")", sure, DownloadTab);
                // Each part writes to a file of its own, named by run and index.
                alt.DoWork += delegate { arkada(() => parcaIndir(p, alt, adres, parca, parcaDosyasi(hedef, p, parca), parcali)); };
                p.altIslemler.Add(alt);
                alt.Basla();
            }
            // The main job waits here, summing the bytes of all parts every 200 ms into the status
            // column: a percentage when the size is known (2,500 of 10,000 gives "%25"), else the
            // amount.
            while (p.altIslemler.Exists(a => a.bitirilmedi))
            {
                Thread.Sleep(200);
                long inen = 0;
                parcalar.ForEach(i => inen += i.boyutIndirilen);
                string durum = boyut > 0 ? "%" + inen * 100 / boyut : Birim(inen);
                // The status text is not overwritten while the job is paused or after it has
                // ended.
                ui(() => { if (!p.duraklatildi && p.bitirilmedi) p.lvi2.SubItems[4].Text = durum; });
            }
            // A stopped or deleted download is not joined, should the abort of its worker come late.
            if (!p.bitirilmedi) return;
            // A part that failed, timed out or was stopped fails the whole download.
            if (p.altIslemler.Exists(a => !a.tamam)) throw CreateError("İşlem başlatılamadı");

            WriteLogWithItems(p.SourceName, p.DestinationName, "Birleştiriliyor", p.lvi, p.lvi2);
            // Joined under a name the library does not list, then renamed, so that the library's
            // watcher shows the file once it is whole.
            using (FileStream f = new FileStream(hedef + ".part", FileMode.Create))
            {
                // Parts are appended in index order, which is byte order because parcala gives
                // ascending ranges; each is deleted once copied.
                foreach (Indir i in parcalar)
                {
                    string parca = parcaDosyasi(hedef, p, i);
                    using (FileStream k = File.OpenRead(parca)) k.CopyTo(f);
                    File.Delete(parca);
                }
            }
            File.Move(hedef + ".part", hedef);
            // Removes part files left by earlier runs; a file that cannot be deleted yet is left
            // behind.
            foreach (string f in Directory.GetFiles(klasor, Path.GetFileName(hedef) + ".*.part"))
            {
                try { File.Delete(f); }
                catch { }
            }
            // konum records where the finished file is; both rows then turn renkY.
            p.konum = hedef;
            ui(() =>
            {
                if (gecerli(p.lvi)) p.lvi.ForeColor = renkY;
                p.lvi2.ForeColor = renkY;
            });
        }

        /// <summary>
        /// Splits a size into parca nearly equal byte ranges, the last taking the rest; an unknown
        /// size gives one part that runs to the end.
        /// </summary>
        public static List<Indir> parcala(long boyut, int parca)
        {
            List<Indir> l = new List<Indir>();
            // An unknown size (ContentLength -1) always gives a single part.
            if (boyut <= 0) parca = 1;
            // The count is kept between 1 and the size so that no range is empty: 3 bytes in 8
            // parts gives 3 parts of one byte each.
            parca = (int)Math.Max(1, Math.Min(parca, Math.Max(1, boyut)));
            long pay = boyut / parca;
            for (int i = 0; i < parca; i++)
            {
                Indir d = new Indir();
                d.Index = i;
                d.parcaSayi = parca;
                d.veriBas = (int)(i * pay);
                // Example: 10 bytes in 3 parts gives pay 3 and the ranges 0-2, 3-5 and 6-9, the
                // last one taking the extra byte. With an unknown size the range ends at -1 and
                // the part size is -1, meaning read to the end.
                d.veriSon = boyut <= 0 ? -1 : (int)(i == parca - 1 ? boyut - 1 : (i + 1) * pay - 1);
                d.boyutParca = boyut <= 0 ? -1 : d.veriSon - d.veriBas + 1;
                l.Add(d);
            }
            return l;
        }

        /// <summary>A part's file; each run has its own, as a stopped run's part may still be closing.</summary>
        static string parcaDosyasi(string hedef, Islem p, Indir i)
        {
            // Example: run 2, part index 1 gives hedef + ".2.1.part", which the cleanup after the
            // join finds through the pattern hedef + ".*.part".
            return hedef + "." + p.tekrar + "." + i.Index + ".part";
        }

        static bool parcaIndir(Islem ana, Islem alt, string adres, Indir parca, string dosya, bool aralik)
        {
            WebRequest r = WebRequest.Create(adres);
            // aralik is true only when the HEAD reply offered byte ranges; the Range header then
            // asks for just this part's bytes.
            if (aralik) ((HttpWebRequest)r).AddRange(parca.veriBas, parca.veriSon);
            // The buffer is at least 100 bytes, whatever PBufferBoyut holds.
            byte[] tampon = new byte[Math.Max(100, Ayar.ReadInt("PBufferBoyut"))];
            // Reset so that a part run again starts from zero in the main job's progress sum.
            parca.boyutIndirilen = 0;
            using (WebResponse h = r.GetResponse())
            using (Stream s = h.GetResponseStream())
            using (FileStream f = new FileStream(dosya, FileMode.Create))
            {
                int n;
                while ((n = s.Read(tampon, 0, tampon.Length)) > 0)
                {
                    f.Write(tampon, 0, n);
                    parca.boyutIndirilen += n;
                    while (ana.duraklatildi && alt.bitirilmedi) Thread.Sleep(200);
                    // A part whose job has ended (stopped or timed out) stops reading and returns
                    // false.
                    if (!alt.bitirilmedi) return false;
                }
            }
            // A body whose length differs from the known part size fails the part, and with it the
            // download.
            if (parca.boyutParca > 0 && parca.boyutIndirilen != parca.boyutParca) throw CreateError("Hata");
            return true;
        }

        static string turBul(string icerikTuru)
        {
            // turler and turTipleri are read as parallel arrays: the first MIME fragment found in
            // the lowercased Content-Type gives its type. The result is empty when the
            // Content-Type is not valid or nothing matches.
            for (int i = 0; i < turler.Length; i++)
                if (gecerli(icerikTuru) && icerikTuru.ToLowerInvariant().Contains(turTipleri[i])) return turler[i];
            return "";
        }

        static string dosyaAdiTemizle(string s)
        {
            // Characters that are invalid in file names on the running platform become spaces, so
            // "a/b" gives "a b".
            foreach (char c in Path.GetInvalidFileNameChars()) s = s.Replace(c, ' ');
            return s.Trim();
        }

        /// <summary>
        /// Writes a name in one of the eight styles of the settings page (ITur): Ahmet YILMAZ,
        /// Ahmet Yılmaz, ahmet.yilmaz, ahmet-yilmaz, ahmet_yilmaz, ahmet+yilmaz, ahmet yilmaz,
        /// ahmet,yilmaz.
        /// </summary>
        public static string adBicimle(string ad, int tur)
        {
            CultureInfo tr = new CultureInfo("tr-TR");
            // Words are split at spaces, dots, underscores, hyphens, plus signs and commas, so
            // "ahmet_yılmaz" and "Ahmet Yılmaz" give the same two words.
            string[] k = Array.FindAll(Regex.Split(ad, @"[\s._\-+,]+"), x => x != "");
            if (tur == 0 || tur == 1)
            {
                for (int i = 0; i < k.Length; i++)
                {
                    string s = k[i].ToLower(tr);
                    if (s == "") continue;
                    // Style 0 uppercases the last of several words under Turkish rules ("ahmet
                    // yılmaz" gives "Ahmet YILMAZ"); a single word is only capitalized.
                    k[i] = tur == 0 && i == k.Length - 1 && k.Length > 1 ? s.ToUpper(tr) : char.ToUpper(s[0], tr) + s.Substring(1);
                }
                return string.Join(" ", k);
            }
            string ascii = string.Join("\u0001", k).ToLower(tr).Replace('ı', 'i').Replace('ğ', 'g').Replace('ü', 'u').Replace('ş', 's').Replace('ö', 'o').Replace('ç', 'c');
            string[] ayrac = { ".", "-", "_", "+", " ", "," };
            // Style 2 gives "." and style 7 gives ","; values outside that range fall to the
            // nearest of these.
            return ascii.Replace("\u0001", ayrac[Math.Min(Math.Max(tur - 2, 0), ayrac.Length - 1)]);
        }

        public static void girisIndir()
        {
            girisIndir("");
        }

        public static void girisIndir(string s)
        {
            // The prompt opens with s, so a caller can prefill an address.
            string adres = Giris(StringTranslator.Translate("İndir"), s ?? "").Trim();
            if (adres == "") return;
            Uri u;
            // Only absolute http, https and ftp addresses are accepted; a typed download has no
            // search term, so it gets no category subfolder.
            if (Uri.TryCreate(adres, UriKind.Absolute, out u) && (u.Scheme == "http" || u.Scheme == "https" || u.Scheme == "ftp")) indir(null, new ListViewItem(adres));
            else ShowWarning("Lütfen geçerli bir giriş yapın");
        }

        /// <summary>A task on every checked row of a list.</summary>
        public static void gorevler(Liste l, gorev g)
        {
            // secilenler returns null when there is nothing to act on; the warning text is passed
            // to it.
            List<ListViewItem> secili = secilenler("Lütfen seçim yapın", l);
            if (secili == null) return;
            // Delete asks once for the whole selection; each row then runs with tekil false, so it
            // does not ask again.
            if (g == gorev.Delete && !soru("Seçilenleri silmek istediğinizden emin misiniz?")) return;
            if (g == gorev.kopyala) panoYaz();
            foreach (ListViewItem i in secili) gorevler(l, g, i, false);
        }

        /// <summary>A task on one row; tekil (the right-clicked row) asks before deleting.</summary>
        public static void gorevler(Liste l, gorev g, ListViewItem item, bool tekil)
        {
            if (!gecerli(item)) return;
            if (g == gorev.Delete && tekil && !soru("Seçilenleri silmek istediğinizden emin misiniz?")) return;
            if (g == gorev.kopyala)
            {
                panoYaz(item.Text);
                return;
            }
            // Only DownloadList rows have jobs; a row is matched by comparing the job's hash,
            // written as text, with the row's Name.
            Islem p = l == DownloadList ? JobList.Find(j => j != null && j.indirme && "" + j.hash == item.Name) : null;
            switch (g)
            {
                case gorev.basla:
                    // A search result row starts a new download, filed under the list's search
                    // term.
                    if (l != DownloadList) indir(l.aranan, item);
                    // A running download goes on as it is.
                    else if (p != null && !(p.baslatildi && p.bitirilmedi && !p.duraklatildi))
                    {
                        // A finished download takes a new place in the queue.
                        if (p.sira < 0 && !p.IsBusy && p.tekrarlanabilir)
                        {
                            // A finished, repeatable download that is not busy gets a fresh place
                            // at the end of the queue.
                            p.sira = siraAl();
                            p.beklemede = false;
                        }
                        // A paused or stopped download is started again through Basla.
                        p.Basla();
                    }
                    break;
                case gorev.duraklat:
                    if (p != null) p.Duraklat();
                    break;
                case gorev.durdur:
                    if (p != null) p.Iptal(true);
                    break;
                case gorev.Delete:
                    if (p != null)
                    {
                        p.Iptal(false);
                        // Deleting frees the job's queue place, then drops the job from JobList,
                        // then removes the row.
                        indirmelerSil(p);
                        // A start still waiting in the queue then refuses when it wakes.
                        p.tekrarlanabilir = false;
                        p.tekrar = Math.Max(p.tekrar, 1);
                        JobList.Remove(p);
                    }
                    // Rows of a search list have no job and are only removed.
                    l.Items.Remove(item);
                    break;
            }
        }
    }
}
