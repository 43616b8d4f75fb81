/*
 * Holds the program's shared state and helpers for the other AppCore parts: the window's controls
 * as static fields, the settings key and configured addresses, the job list and the library folder
 * history. Helpers that touch the window go through ui, which invokes on MainTabs' thread when
 * needed and swallows exceptions, so ShowWarning, soru, WriteLogWithItems and klasorAc can be
 * called from job threads. The static constructor runs once, on the first use of the class after
 * the field initialisers, and raises process-wide connection and thread limits. klasorAc keeps
 * gecmis and gecmisSira in step with what geri and ileri return.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace melsario
{
    /// <summary>
    /// The program's shared controls, state and helpers. The jobs live in the other AppCore files.
    /// </summary>
    public static partial class AppCore
    {
        public enum gorev { basla, duraklat, durdur, Delete, kopyala, tasi, adlandir }

        // Registry key of the settings; a test may point it elsewhere before the form loads.
        public static string anahtar = @"HKEY_CURRENT_USER\Software\melsario\belgeindir";
        /// <summary>
        /// Caption of the message and input boxes built here and the first line of the about box.
        /// </summary>
        public static string baslik = "Belgeindir";
        public static string alikoker = "http://www.alikoker.com";
        // Addresses from the program's config file: the search template ({0} subject, {1} type,
        // {2} count, {3} first result, from 1) and the newest-version answer.
        public static string aramaAdresi = ConfigurationManager.AppSettings["AramaAdresi"];
        public static string guncellemeAdresi = ConfigurationManager.AppSettings["GuncellemeAdresi"];

        /// <summary>
        /// renk1 is the back colour that ayarla gives a control.
        /// </summary>
        public static Color renk1 = Color.White, renk2 = Color.Black, renk3 = Color.AliceBlue, renkG = Color.Gray, renkY = Color.Green;
        public static string[] diller = { "English", "Türkçe" };
        public static string[] turler = { "doc", "pdf", "ppt", "xls", "rtf", "txt", "htm" };
        // The part of the Content-Type that each of turler is served with, in the same order.
        public static string[] turTipleri = { "msword", "pdf", "powerpoint", "excel", "rtf", "text/plain", "html" };
        /// <summary>
        /// Lower case, as uzantiBul returns them, because uzantiBelge looks them up by exact match.
        /// </summary>
        public static string[] belgeUzantilari = { "doc", "docx", "pdf", "ppt", "pptx", "pps", "xls", "xlsx", "rtf", "txt", "htm", "html", "odt", "odp", "ods", "ps" };
        public static string[] goruntuleyici = { "Google Docs", "Microsoft Office Online" };
        /// <summary>
        /// Paired with goruntuleyici by index; each prefix ends where a document's address goes.
        /// </summary>
        public static string[] goruntuleyici1 = { "https://docs.google.com/viewer?url=", "https://view.officeapps.live.com/op/view.aspx?src=" };

        public static IntPtr Handle;
        public static List<Islem> JobList = new List<Islem>();
        public static Adet adetTum = new Adet();
        public static int LanguageIndex;
        public static string GKlasor;
        public static bool GTBKucult, GYaziGizle;
        public static Icon anaSimge;
        /// <summary>
        /// Read once when the class is first used, so later changes to the screen layout are not
        /// seen.
        /// </summary>
        public static Rectangle ScreenArea = Screen.PrimaryScreen.WorkingArea;

        // Message boxes and input boxes go through these, so that every question has one place.
        public static Func<string, MessageBoxButtons, MessageBoxIcon, DialogResult> Mesaj = (s, b, i) => MessageBox.Show(s, baslik, b, i);
        /// <summary>
        /// Takes the question and the prefilled text, and gives the typed line or "" when
        /// cancelled.
        /// </summary>
        public static Func<string, string, string> Giris = girisKutusu;

        public static ImageList resimler = new ImageList();
        public static ToolTip SearchToolTip = new ToolTip(), LibraryFolderToolTip = new ToolTip();
        public static NotifyIcon bildirim = new NotifyIcon();
        public static Button SearchButton = new Button(), LibraryFolderButton = new Button();
        public static ComboBox FileTypeBox = new ComboBox();
        public static TextBox SearchTextBox = new TextBox();
        public static Label StatusLabel = new Label();
        public static ProgressBar MainProgressBar = new ProgressBar();
        public static TabControl MainTabs = new TabControl();
        public static Sekme DownloadTab = new Sekme(), LibraryTab = new Sekme(), SettingsTab = new Sekme();
        public static ToolStrip DownloadToolStrip = new ToolStrip(), LibraryToolStrip = new ToolStrip(), SettingsToolStrip = new ToolStrip();
        public static ToolStripButton DownloadButton = new ToolStripButton(), PauseButton = new ToolStripButton(), StopButton = new ToolStripButton(),
            DeleteButton = new ToolStripButton(), PreviewButton = new ToolStripButton(), AddButton = new ToolStripButton(), CopyButton = new ToolStripButton();
        public static ToolStripButton LibraryBackButton = new ToolStripButton(), LibraryForwardButton = new ToolStripButton(),
            LibraryHomeButton = new ToolStripButton(), LibraryCopyButton = new ToolStripButton(), LibraryMoveButton = new ToolStripButton(),
            LibraryDeleteButton = new ToolStripButton(), LibraryRenameButton = new ToolStripButton(), LibraryRefreshButton = new ToolStripButton();
        public static ToolStripButton ImportButton = new ToolStripButton(), ExportButton = new ToolStripButton(), ResetButton = new ToolStripButton();
        public static ToolStripLabel UnlimitedLabel = new ToolStripLabel();
        public static ToolStripMenuItem DownloadMenuItem = new ToolStripMenuItem(), PauseMenuItem = new ToolStripMenuItem(), StopMenuItem = new ToolStripMenuItem(),
            DeleteMenuItem = new ToolStripMenuItem(), PreviewMenuItem = new ToolStripMenuItem(), AddMenuItem = new ToolStripMenuItem(), CopyMenuItem = new ToolStripMenuItem();
        public static ToolStripMenuItem FolderBackMenuItem = new ToolStripMenuItem(), FolderForwardMenuItem = new ToolStripMenuItem(), FolderHomeMenuItem = new ToolStripMenuItem(),
            FolderCopyMenuItem = new ToolStripMenuItem(), FolderMoveMenuItem = new ToolStripMenuItem(), FolderDeleteMenuItem = new ToolStripMenuItem(),
            FolderRenameMenuItem = new ToolStripMenuItem(), FolderRefreshMenuItem = new ToolStripMenuItem();
        public static ToolStripMenuItem FileBackMenuItem = new ToolStripMenuItem(), FileForwardMenuItem = new ToolStripMenuItem(), FileHomeMenuItem = new ToolStripMenuItem(),
            FileCopyMenuItem = new ToolStripMenuItem(), FileMoveMenuItem = new ToolStripMenuItem(), FileDeleteMenuItem = new ToolStripMenuItem(),
            FileRenameMenuItem = new ToolStripMenuItem(), FileRefreshMenuItem = new ToolStripMenuItem();
        public static Liste DownloadList = new Liste(), LogList = new Liste(true), FolderList = new Liste(), FileList = new Liste();
        public static Ayarlar ayarlar = new Ayarlar();
        /// <summary>
        /// FolderWatcher's Path also serves as the current library folder: geri and ileri fall back
        /// to it.
        /// </summary>
        public static FileSystemWatcher FolderWatcher = new FileSystemWatcher(), SubfolderWatcher = new FileSystemWatcher(), ParentFolderWatcher = new FileSystemWatcher();
        /// <summary>
        /// The one folder-listing job; klasorAc points it at each folder it shows and starts it
        /// again. It must stay declared after LibraryTab, because static fields initialise in text
        /// order and an earlier declaration would pass null.
        /// </summary>
        public static Islem bwKlasor = new Islem("Klasör listeleme", "", 0, LibraryTab);

        /// <summary>
        /// Full paths of the folders shown, oldest first; gecmisSira indexes the current one and is
        /// -1 before any folder is opened.
        /// </summary>
        static List<string> gecmis = new List<string>();
        static int gecmisSira = -1;
        /// <summary>
        /// The text built up by panoYaz(s) since the last panoYaz().
        /// </summary>
        static string pano = "";

        static AppCore()
        {
            // Jobs update their rows and bars from their own threads, as the classes do throughout.
            Control.CheckForIllegalCrossThreadCalls = false;
            // Every part of every running download has a connection of its own (DParcaSayi times DMiktar).
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;
            // Each running job holds a pool thread while it waits, and the web requests need more.
            ThreadPool.SetMinThreads(100, 100);
        }

        /// <summary>
        /// Null is not usable; a string must hold something besides whitespace; a control, tool
        /// strip item or Islem must not be disposed; anything else counts as usable. For example, "
        /// " gives false, and so does a tab page closed by sekmeKapat.
        /// </summary>
        public static bool gecerli(object o)
        {
            if (o == null) return false;
            if (o is string) return ((string)o).Trim() != "";
            if (o is Control) return !((Control)o).IsDisposed;
            if (o is ToolStripItem) return !((ToolStripItem)o).IsDisposed;
            if (o is Islem) return !((Islem)o).IsDisposed;
            return true;
        }

        public static void ayarla(Control c)
        {
            // An exception from setting the colour is swallowed, so a control that refuses it does
            // not stop the caller.
            try { c.BackColor = renk1; }
            catch { }
        }

        public static void ayarla(Thread t)
        {
            // Background threads do not keep the process alive after the window's thread ends.
            t.IsBackground = true;
        }

        /// <summary>Runs a on the window's thread and waits for it.</summary>
        public static void ui(Action a)
        {
            try
            {
                // Before the handle exists no invoke is possible, so a runs on the calling thread.
                // An exception from a is swallowed on both paths, so a caller cannot tell that a
                // failed.
                if (MainTabs.IsHandleCreated && MainTabs.InvokeRequired) MainTabs.Invoke(a);
                else a();
            }
            catch { }
        }

        public static Icon simge(string s)
        {
            // Looks up the embedded resource Simge.<s>.ico; if it is missing, the failure is
            // caught and null is returned.
            try { return new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("Simge." + s + ".ico")); }
            catch { return null; }
        }

        public static Bitmap resim(string s)
        {
            // Unlike simge, this takes the full resource name and lets a missing resource throw.
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(s));
        }

        public static void SetButtonText(ToolStripItem b, string s)
        {
            // The translated text becomes both tooltip and label, so with GYaziGizle set only the
            // image shows but hovering still names the button.
            b.ToolTipText = StringTranslator.Translate(s);
            b.Text = b.ToolTipText;
            b.DisplayStyle = GYaziGizle ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
        }

        public static int cbBoyut(ComboBox cb)
        {
            int w = 0;
            foreach (object o in cb.Items) w = Math.Max(w, TextRenderer.MeasureText(o.ToString(), cb.Font).Width);
            // The widest measured item text plus a scroll bar and 10 pixels of margin; for
            // example, an 80-pixel item with a 17-pixel scroll bar gives 107. With no items it is
            // the scroll bar width plus 10.
            return w + SystemInformation.VerticalScrollBarWidth + 10;
        }

        public static void ShowWarning(string s)
        {
            // Goes through ui, so it waits until the box is closed even when called from a job
            // thread.
            ui(() => Mesaj(StringTranslator.Translate(s), MessageBoxButtons.OK, MessageBoxIcon.Warning));
        }

        public static bool soru(string s)
        {
            // r starts as None, so a box that fails inside ui counts as No.
            DialogResult r = DialogResult.None;
            ui(() => r = Mesaj(StringTranslator.Translate(s), MessageBoxButtons.YesNo, MessageBoxIcon.Question));
            return r == DialogResult.Yes;
        }

        public static Exception CreateError(string s)
        {
            return new Exception(StringTranslator.Translate(s));
        }

        /// <summary>
        /// A log row (date, task, status); the status also goes to the rows' Durum column. An empty
        /// status is a finished task.
        /// </summary>
        public static void WriteLogWithItems(string kaynak, string hedef, string durum, ListViewItem l, ListViewItem l2)
        {
            // An empty status becomes the translated "Tamamlandı" before it is written anywhere.
            string d = StringTranslator.Translate(durum == "" ? "Tamamlandı" : durum);
            ui(() =>
            {
                ListViewItem k = new ListViewItem(DateTime.Now.ToString());
                k.SubItems.Add(StringTranslator.Translate(kaynak) + ": " + hedef);
                k.SubItems.Add(d);
                LogList.Items.Add(k);
                LogList.asagiKaydir();
                // Each given row gets the status in its Durum column; null, disposed or short rows
                // are skipped by durumYaz.
                durumYaz(l, d);
                durumYaz(l2, d);
            });
        }

        public static void WriteErrorLogWithItems(string kaynak, string hedef, Exception ex, ListViewItem l, ListViewItem l2)
        {
            // The status becomes the translated "Hata", a colon and the exception's message.
            WriteLogWithItems(kaynak, hedef, StringTranslator.Translate("Hata") + ": " + ex.Message, l, l2);
        }

        static void durumYaz(ListViewItem l, string d)
        {
            // Only rows with at least five columns have the Durum column at index 4; other rows
            // are left as they are.
            if (gecerli(l) && l.SubItems.Count > 4) l.SubItems[4].Text = d;
        }

        /// <summary>
        /// A box asking for one line of text, prefilled with varsayilan; cancelled, it gives "". The
        /// form is disposed at once: Mono fails when it finalizes an undisposed dialog.
        /// </summary>
        static string girisKutusu(string soru, string varsayilan)
        {
            using (Form f = new Form())
            {
                Label l = new Label { Text = soru, Location = new Point(10, 10), AutoSize = true };
                TextBox t = new TextBox { Text = varsayilan, Location = new Point(10, 35), Width = 360 };
                Button tamam = new Button { Text = StringTranslator.Translate("Tamam"), DialogResult = DialogResult.OK, Location = new Point(214, 70) };
                Button iptal = new Button { Text = StringTranslator.Translate("İptal"), DialogResult = DialogResult.Cancel, Location = new Point(295, 70) };
                f.Text = baslik;
                f.ClientSize = new Size(380, 105);
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.StartPosition = FormStartPosition.CenterParent;
                f.Controls.AddRange(new Control[] { l, t, tamam, iptal });
                f.AcceptButton = tamam;
                f.CancelButton = iptal;
                // Any result other than OK, including closing the box, gives "".
                return f.ShowDialog() == DialogResult.OK ? t.Text : "";
            }
        }

        /// <summary>Asks for a folder; a cancelled dialog gives secili back.</summary>
        public static string girisKlasor(string aciklama, string secili, bool yeniKlasorGizle)
        {
            string s = secili;
            // The dialog runs on the window thread, and ui waits for it, so s holds the choice by
            // the time it is returned, even to a job thread.
            ui(() =>
            {
                using (FolderBrowserDialog d = new FolderBrowserDialog())
                {
                    // A null description falls back to the default request for a target folder.
                    d.Description = StringTranslator.Translate(aciklama ?? "Lütfen hedef klasörü seçin");
                    d.ShowNewFolderButton = !yeniKlasorGizle;
                    // A blank or null secili leaves the dialog at its own starting folder.
                    if (gecerli(secili)) d.SelectedPath = secili;
                    if (d.ShowDialog() == DialogResult.OK) s = d.SelectedPath;
                }
            });
            return s;
        }

        public static string klasorBelgeler()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        /// <summary>
        /// The thread Adet starts to animate a tab's image. It only starts a timer that steps the
        /// frames while the thread is still the tab's animasyon, so stopping it (Adet and Sekme
        /// interrupt and abort it) never meets a waiting thread, which Mono does not survive.
        /// </summary>
        public static Thread animasyonThread(Sekme t)
        {
            Thread th = null;
            th = new Thread(delegate ()
            {
                int i = 0;
                System.Threading.Timer z = null;
                // The timer fires at once and then every 250 ms; each tick shows the next of four
                // frames, animasyon0 to animasyon3, on the window thread.
                z = new System.Threading.Timer(delegate
                {
                    ui(() =>
                    {
                        // Once the tab's animasyon is another thread or none, the next tick
                        // disposes the timer instead of drawing, which ends the animation.
                        if (t.animasyon == th) t.ImageKey = "animasyon" + (i++ % 4);
                        else z.Dispose();
                    });
                }, null, 0, 250);
            });
            ayarla(th);
            return th;
        }

        public static void temizle()
        {
            GC.Collect();
        }

        public static void sekmeGec(int i)
        {
            // An index outside the tabs is ignored.
            ui(() => { if (i >= 0 && i < MainTabs.TabCount) MainTabs.SelectedIndex = i; });
        }

        public static void sekmeGec(TabPage t)
        {
            // A tab that is no longer in MainTabs, such as one already closed, is ignored.
            ui(() => { if (MainTabs.TabPages.Contains(t)) MainTabs.SelectedTab = t; });
        }

        /// <summary>Closes the selected tab, never one of the three fixed ones.</summary>
        public static void sekmeKapat()
        {
            TabPage t = MainTabs.SelectedTab;
            if (t != null && t != DownloadTab && t != LibraryTab && t != SettingsTab)
            {
                // The tab before it is selected first; Mono's TabControl fails to paint after its
                // selected tab is removed.
                MainTabs.SelectedIndex = MainTabs.SelectedIndex - 1;
                MainTabs.TabPages.Remove(t);
                // Disposing makes gecerli report the tab as no longer usable.
                t.Dispose();
            }
        }

        /// <summary>The checked rows of the lists; with none, the warning uyari and null.</summary>
        static List<ListViewItem> secilenler(string uyari, params Liste[] listeler)
        {
            // Rows are merged in list order, so a caller's count covers all the lists together.
            List<ListViewItem> secili = new List<ListViewItem>();
            foreach (Liste l in listeler)
                foreach (ListViewItem i in l.CheckedItems) secili.Add(i);
            if (secili.Count > 0) return secili;
            ShowWarning(uyari);
            return null;
        }

        public static ListViewItem lviGetir(Liste l, string ad)
        {
            // Finds the row by its Name key, which CreateFileItem and CreateFolderItem set to the
            // file or folder name; null when no row has that key.
            return l.Items[ad];
        }

        public static string Birim(long boyut)
        {
            // A negative size means the size is unknown.
            if (boyut < 0) return StringTranslator.Translate("Bilinmiyor");
            string[] b = { "B", "KB", "MB", "GB", "TB" };
            double d = boyut;
            int i = 0;
            // Divides by 1024 until the value is below 1024 or TB is reached. For example, 133
            // gives "133 B" and 1536 gives "1.5 KB" (with the current culture's decimal mark);
            // sizes past 1024 TB stay in TB.
            for (; d >= 1024 && i < b.Length - 1; i++) d /= 1024;
            return d.ToString(i == 0 ? "0" : "0.##") + " " + b[i];
        }

        /// <summary>The extension of a file name or address, lower case and without the dot.</summary>
        public static string uzantiBul(string s)
        {
            try { return Path.GetExtension(s.Split('?', '#')[0]).TrimStart('.').ToLowerInvariant(); }
            catch { return ""; }
        }

        public static bool uzantiBelge(string s)
        {
            // The match is exact and case-sensitive, so pass the lower-case result of uzantiBul.
            return Array.IndexOf(belgeUzantilari, s) >= 0;
        }

        public static ListViewItem CreateFileItem(string ad, string yol)
        {
            // Gives null for a name without a document extension, so callers must check. The file
            // must exist, because reading its length otherwise throws.
            if (!uzantiBelge(uzantiBul(ad))) return null;
            FileInfo fi = new FileInfo(yol);
            // Columns are path, name, created, size and modified. Name serves lviGetir, and Tag
            // holds the path that onizleme opens.
            ListViewItem l = new ListViewItem(new string[] { yol, ad, fi.CreationTime.ToString(), Birim(fi.Length), fi.LastWriteTime.ToString() });
            l.Name = ad;
            l.Tag = yol;
            return l;
        }

        public static ListViewItem CreateFolderItem(string ad, string yol)
        {
            DirectoryInfo di = new DirectoryInfo(yol);
            // Same layout without the size column; the path in Tag makes onizleme open the folder
            // in the library.
            ListViewItem l = new ListViewItem(new string[] { ad, di.CreationTime.ToString(), di.LastWriteTime.ToString() });
            l.Name = ad;
            l.Tag = yol;
            return l;
        }

        /// <summary>The library tool strip's select-all: both lists.</summary>
        public static ToolStripButton tumunuSecButon()
        {
            ToolStripButton b = tumunuSecButon(FolderList, true);
            // The folder button's own handler selects the folders; this second handler adds the
            // files.
            b.Click += delegate { FileList.tumunuSec(); };
            return b;
        }

        public static ToolStripMenuItem tumunuSecButon(Liste l)
        {
            // As a menu item, it shows its text whatever GYaziGizle says, since SetButtonText is
            // not applied.
            ToolStripMenuItem m = new ToolStripMenuItem(StringTranslator.Translate("Tümünü Seç"));
            m.ImageKey = "tumunusec";
            m.Click += delegate { l.tumunuSec(); };
            return m;
        }

        /// <summary>
        /// The bool only chooses this overload over the menu-item one; its value is not read.
        /// </summary>
        public static ToolStripButton tumunuSecButon(Liste l, bool b)
        {
            ToolStripButton t = new ToolStripButton();
            t.ImageKey = "tumunusec";
            SetButtonText(t, "Tümünü Seç");
            t.Click += delegate { l.tumunuSec(); };
            return t;
        }

        public static ToolStripButton hakkindaButon()
        {
            ToolStripButton b = new ToolStripButton();
            b.ImageKey = "hakkinda";
            b.Alignment = ToolStripItemAlignment.Right;
            SetButtonText(b, "Hakkında");
            b.Click += delegate
            {
                // Shows the title, the running assembly's version and the address line, one per
                // line.
                Mesaj(baslik + Environment.NewLine + StringTranslator.Translate("Kullanılan Sürüm") + ": " + surum() + Environment.NewLine + alikoker,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            };
            return b;
        }

        public static Version surum()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        public static string GetClipboardText()
        {
            // A clipboard error, such as another program holding the clipboard or a call from a
            // non-STA thread, gives "".
            try { return Clipboard.GetText(); }
            catch { return ""; }
        }

        /// <summary>Starts a new copy: the links that follow replace the clipboard's text.</summary>
        public static void panoYaz()
        {
            pano = "";
        }

        public static void panoYaz(string s)
        {
            // Appends s on a new line and puts the whole text on the clipboard, so three links
            // copied after panoYaz() leave all three, one per line. If setting the clipboard
            // fails, the text is still kept for the next call.
            pano += (pano == "" ? "" : Environment.NewLine) + s;
            try { Clipboard.SetText(pano); }
            catch { }
        }

        public static string geri
        {
            // The folder one step back in gecmis, or the current folder when there is none, so
            // going back at the start reopens the same folder.
            get { return gecmisSira > 0 ? gecmis[gecmisSira - 1] : FolderWatcher.Path; }
        }

        public static string ileri
        {
            // The folder one step forward in gecmis, or the current folder at the newest entry.
            get { return gecmisSira < gecmis.Count - 1 ? gecmis[gecmisSira + 1] : FolderWatcher.Path; }
        }

        /// <summary>
        /// Shows a folder in the library. geri and ileri step through the history; any other
        /// folder cuts the history after the current one and is added to it.
        /// </summary>
        public static void klasorAc(string yol)
        {
            ui(() =>
            {
                try
                {
                    // Full paths make relative and absolute forms of one folder compare equal in
                    // the history; the comparison is plain string equality.
                    string tam = Path.GetFullPath(yol);
                    if (!Directory.Exists(tam)) throw new DirectoryNotFoundException();
                    // Example: with history [A, B, C] at index 2, opening B steps back to 1 and
                    // opening C then steps forward to 2. Opening D at index 1 drops C and gives
                    // [A, B, D] at 2. Reopening the current folder leaves the history alone.
                    if (gecmisSira > 0 && tam == gecmis[gecmisSira - 1]) gecmisSira--;
                    else if (gecmisSira < gecmis.Count - 1 && tam == gecmis[gecmisSira + 1]) gecmisSira++;
                    else if (gecmisSira < 0 || tam != gecmis[gecmisSira])
                    {
                        gecmis.RemoveRange(gecmisSira + 1, gecmis.Count - gecmisSira - 1);
                        gecmis.Add(tam);
                        gecmisSira++;
                    }
                    FolderWatcher.Path = tam;
                    SubfolderWatcher.Path = tam;
                    // The parent watcher is switched off first, so at a drive root, which has no
                    // parent, it stays off instead of watching the old folder's parent.
                    ParentFolderWatcher.EnableRaisingEvents = false;
                    DirectoryInfo ust = Directory.GetParent(tam);
                    if (ust != null)
                    {
                        ParentFolderWatcher.Path = ust.FullName;
                        ParentFolderWatcher.EnableRaisingEvents = true;
                    }
                    // The listing job is pointed at the new folder before it is started.
                    bwKlasor.DestinationName = tam;
                    bwKlasor.Basla();
                }
                catch
                {
                    // A path that does not resolve to an existing folder is caught before the
                    // history or watchers change, so only the warning shows.
                    ShowWarning("Klasör açılamadı");
                }
            });
        }
    }
}
