/*
 * Shows a preview of one file in a web browser placed inside a Sekme tab. When the control first
 * gets a parent, Basla builds the preview address with adres and navigates to it. It also starts
 * an Islem job that waits, checking once a second, until Tamamla sets tamamlandi. Requests for a
 * new window are cancelled and become a call to AppCore.indir with the previous tab's aranan text,
 * after which that tab is selected again.
 */
#region


using System;
using System.ComponentModel;
using System.Windows.Forms;
#endregion

namespace melsario
{
    public class Tarayici : WebBrowser
    {
        //tanimlamalr
        public bool tamamlandi = false;
        public string isim = null;
        public string url = null;
        public ListViewItem ListItem = null;
        public Sekme Tab = null;
        public TabPage tpOnce = null;

        public Tarayici(string furl, string fisim, Sekme ftp, TabPage ftpOnce, ListViewItem flvi)
        {
            url = furl;
            TabIndex = 0;
            ScriptErrorsSuppressed = Ayar.okuBool("OUyariEngelle");
            ListItem = flvi;
            Tab = ftp;
            tpOnce = ftpOnce;
            isim = fisim;
            Dock = DockStyle.Fill;
            Visible = true;

            // Both events call Tamamla, so whichever fires first can end the waiting job.
            DocumentCompleted += delegate { Tamamla(); };
            Navigated += delegate { Tamamla(); };
            // Loading starts once, when the browser is first put in its tab; a later move or its
            // removal starts no second preview.
            EventHandler ilk = null;
            ilk = delegate { ParentChanged -= ilk; Basla(); };
            ParentChanged += ilk;
            NewWindow += YeniPencereAcildi;
            AppCore.ayarla(this);
        }

        //baslat
        public void Basla()
        {
            try
            {

                // From here on, url holds the viewer address rather than the file address.
                url = adres(url, isim);
                Navigate(url);

                Islem b = new Islem("Dosya önizleme", isim + " (" + url + ")", 0, Tab);
                // The job only waits, checking tamamlandi once a second, so it lasts as long as
                // the page load.
                b.DoWork += delegate
                {
                    while (!tamamlandi)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                };
                b.Basla();
            }
            catch { }
        }

        /// <summary>The address a preview of the file isim at url opens.</summary>
        public static string adres(string url, string isim)
        {
            // A file whose extension is htm keeps its own address. For any other file, the
            // OGoruntuleyici setting picks a prefix from goruntuleyici1, and the value 1 is kept
            // only for doc, ppt, xls, docx, pptx and xlsx; every other type falls back to 0. For
            // example, with the setting at 1 and a pdf file, the result is goruntuleyici1[0]
            // followed by the escaped url.
            string uzanti = AppCore.uzantiBul(isim);
            if (uzanti != "htm")
            {
                int og = Ayar.ReadInt("OGoruntuleyici");
                if(og==1 && uzanti != "doc" && uzanti != "ppt" && uzanti != "xls" && uzanti != "docx" && uzanti != "pptx" && uzanti != "xlsx") og = 0;
                url = AppCore.goruntuleyici1[og] + Uri.EscapeDataString(url);
            }
            return url;
        }

        //yeni pencere acilmaya calisildiginda
        public void YeniPencereAcildi(object sender, CancelEventArgs e)
        {
            try
            {
                // Cancelling keeps the browser from opening its own window. A failure, such as
                // tpOnce not being a Sekme, is swallowed.
                e.Cancel = true;
                AppCore.indir(((Sekme)tpOnce).aranan, ListItem);
                AppCore.sekmeGec(tpOnce);
            }
            catch { }
        }

        //alert'leri kapat
        public void AlertEngelle()
        {
            try
            {
                // The document may only be touched on the control's own thread, so calls from
                // other threads are sent there first.
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(delegate { AlertEngelle(); }));
                    return;
                }

                // JavaScript alert ve confirmları kapat
                var head = Document.GetElementsByTagName("head");
                if (head != null && head.Count > 0)
                {
                    var scriptEl = Document.CreateElement("script");
                    scriptEl.SetAttribute("type", "text/javascript");

                    String s = "window.alert = function () { }; window.confirm=function () { };";
                    // Setting the text attribute is tried first; if it throws, the script is set
                    // through InnerText instead.
                    try { scriptEl.SetAttribute("text", s); }
                    catch { scriptEl.InnerText = s; }

                    head[0].AppendChild(scriptEl);
                }
            }
            catch { }
        }

        //tamamlandiginda
        public void Tamamla()
        {
            if (ReadyState != WebBrowserReadyState.Complete)
            {
                tamamlandi = true;
                if (ScriptErrorsSuppressed) AlertEngelle();
            }
        }
    }
}
