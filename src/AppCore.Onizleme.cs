/*
 * Opens checked or double-clicked rows. A row of the library tab, or any row whose Tag holds a
 * path, is opened at once: a folder through klasorAc in the library, anything else through
 * Process.Start in ac, which shows a warning instead of throwing. Other rows are web addresses,
 * opened in the browser as Tarayici.adres builds them or, with the OGelismisMod setting, in a new
 * Sekme tab with a progress bar and an about button. The list overload collects the checked rows
 * through secilenler and asks before opening more than five.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace melsario
{
    public static partial class AppCore
    {
        /// <summary>
        /// Opens a row: a library folder in the library, a library or downloaded file in its
        /// application, anything else in a preview tab (or the system browser without OGelismisMod).
        /// </summary>
        public static void onizleme(TabPage t, ListViewItem item)
        {
            if (!gecerli(item)) return;
            string yol = item.Tag as string;
            if (t == LibraryTab || gecerli(yol))
            {
                if (Directory.Exists(yol)) klasorAc(yol);
                else ac(yol);
                return;
            }
            string adres = item.Text;
            // The name is the row's second column when it is non-blank, else the file name taken
            // from the address.
            string ad = item.SubItems.Count > 1 && gecerli(item.SubItems[1].Text) ? item.SubItems[1].Text : dosyaAdi(adres);
            if (!Ayar.okuBool("OGelismisMod"))
            {
                ac(Tarayici.adres(adres, ad));
                return;
            }
            Sekme s = new Sekme();
            s.Text = ad;
            s.Resim = s.ImageKey = "onizleme";
            ToolStrip ts = new ToolStrip();
            ts.Items.Add(s.ProgressBar);
            ts.Items.Add(hakkindaButon());
            sekmeEkle(s, ts, new Tarayici(adres, ad, s, t, item));
        }

        static void ac(string yol)
        {
            try { Process.Start(yol); }
            catch { ShowWarning("Dosya veya klasör açılamadı, uygulama ilişkilendirmesi geçerli olmayabilir."); }
        }

        public static void onizleme(TabPage t, Liste l)
        {
            List<ListViewItem> secili = secilenler("Lütfen seçim yapın veya dosyaya çift tıklayın", l);
            if (secili == null) return;
            if (secili.Count > 5 && Ayar.okuBool("OSekmeAcilirkenUyar") && !soru("Çok sayıda sekme açılacak, emin misiniz?")) return;
            foreach (ListViewItem i in secili) onizleme(t, i);
        }
    }
}
