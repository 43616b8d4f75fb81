/*
 * Builds and runs the main window of a download and document-library program. OnLoad reads the
 * saved settings and loads the embedded bitmaps into a shared image list. It then translates and
 * assembles the tabs, toolbars, context menus and list columns, all of which live as static
 * members of AppCore, and wires each click to an AppCore routine. Next it builds the settings
 * panel from small option objects that each bind one editor to one setting key. Last it sets up
 * three FileSystemWatchers and a background worker that fill the library's folder and file lists
 * and keep them current. boyutlandir places every control by hand on each resize, and closing
 * finishes the jobs and disposes the watchers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace melsario
{
	/// <summary>
	/// The form creates no controls itself; every control, list, watcher and worker it arranges is
	/// a static member of AppCore, so other classes reach the same objects through AppCore and the
	/// code assumes a single main window.
	/// </summary>
	public class belgeindir : Form
    {
        /// <summary>
        /// Sets the title and starting size before load; OnLoad may later enlarge the size to the
        /// screen area. Reading Handle here forces the window handle to be created during
        /// construction, and the value is published to AppCore.Handle for use elsewhere.
        /// </summary>
        public belgeindir()
        {
			Text = AppCore.baslik;
			Width = 800;
			Height = 600;
			MinimumSize = new Size(500, 500);
			FormBorderStyle = FormBorderStyle.Sizable;
			AppCore.Handle = Handle;
        }

        /// <summary>
        /// Runs on every size change, including minimize and restore, and always ends by laying out
        /// the controls again.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
			base.OnResize(e);
			
			// When GTBKucult is false, minimizing moves the window to the bildirim icon: the icon
			// is shown and the form hidden, and a return to Normal hides the icon again. A
			// Maximized state leaves the icon as it is. When GTBKucult is true, the window
			// minimizes normally and this handler never touches the icon.
			if(!AppCore.GTBKucult)
			{
				if(WindowState == FormWindowState.Minimized)
				{
					AppCore.bildirim.Visible = true;
					Hide();
				}
				
				else if(WindowState == FormWindowState.Normal) AppCore.bildirim.Visible = false;
			}

			// Layout runs in every window state, whether or not GTBKucult is set.
			boyutlandir();
        }
		
		/// <summary>
		/// Builds the interface in a fixed order: settings, images, texts, control tree, handlers,
		/// settings editors, watchers and the folder worker, and finally the first folder load. The
		/// outer catch is empty, so an exception in any step that has no try of its own silently
		/// stops everything after it.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				
				AppCore.anaSimge = AppCore.simge("belgeindir");
				// The stored settings are read into AppCore before any text below goes through
				// StringTranslator.Translate, and GTBKucult is in place before OnResize consults
				// it after load.
				AppCore.LanguageIndex = Ayar.ReadInt("GDil");
				AppCore.GKlasor = Ayar.okuString("GKlasor");
				AppCore.GTBKucult = Ayar.okuBool("GTBKucult");
				AppCore.GYaziGizle = Ayar.okuBool("GYaziGizle");
				// The colour depth is set before any image is added to the shared list, so every
				// loaded bitmap is stored at 32 bits.
				AppCore.resimler.ColorDepth = ColorDepth.Depth32Bit;
				
				try
				{
					// Each embedded resource whose name ends in ".bmp" (case-sensitive) becomes an
					// image keyed by its name minus the first six characters and the
					// four-character extension. For example "abcde.arama.bmp" has 15 characters,
					// so Substring(6, 5) gives the key "arama", which the search button and the
					// ImageKey lines later look up. A .bmp name shorter than ten characters makes
					// Substring throw, and the inner catch skips only that resource.
					string[] dosya = Assembly.GetExecutingAssembly().GetManifestResourceNames();

					foreach(string s in dosya)
					{
						if(s.Length > 4 && s.Substring(s.Length-4) == ".bmp")
						{
							try
							{
								AppCore.resimler.Images.Add(s.Substring(6, s.Length-10), AppCore.resim(s));
							}

							catch{}
						}
					}
				}
				
				catch{}
				
				// The main icon serves both the window and the bildirim icon. With SearchButton as
				// AcceptButton, pressing Enter in the form clicks the search button.
				Icon = AppCore.anaSimge;
				AcceptButton = AppCore.SearchButton;

				AppCore.bildirim.Icon = AppCore.anaSimge;
				AppCore.bildirim.Text = AppCore.baslik;
				// Clicking the bildirim icon toggles the window. A visible form is hidden; a
				// hidden one is shown, restored to Normal, activated and focused. Setting Normal
				// runs OnResize, which hides the icon again when GTBKucult is false.
				AppCore.bildirim.Click += delegate
				{
					try
					{
						if(Visible)
						{
							Hide();
						}
						
						else
						{
							Show();
							WindowState = FormWindowState.Normal;
							Activate();
							Focus();
						}
					}

					catch{}
				};
				// The icon is visible from startup, whatever GTBKucult holds.
				AppCore.bildirim.Visible = true;
				
				// If the 800x600 start size reaches the screen area in either direction, the
				// window is set to fill the screen area and its minimum size is raised to match,
				// so it can no longer be shrunk. For a 1024x600 screen area the height check
				// holds, giving a 1024x600 window with a 1024x600 minimum.
				if(Width >= AppCore.ScreenArea.Width || Height >= AppCore.ScreenArea.Height)
				{
					Width = AppCore.ScreenArea.Width;
					Height = AppCore.ScreenArea.Height;
					MinimumSize = Size;
				}
				
				// Centres the window with integer division: on a 1366x768 area an 800x600 window
				// goes to ((1366-800)/2, (768-600)/2) = (283, 84).
				Location = new Point((AppCore.ScreenArea.Width-Width) / 2, (AppCore.ScreenArea.Height-Height) / 2);
				
				// DropDownList lets the user pick only the file types added from turler below;
				// free text can't be typed.
				AppCore.FileTypeBox.DropDownStyle = ComboBoxStyle.DropDownList;
				AppCore.SearchButton.Text = StringTranslator.Translate("Ara");
				// The search button's tooltip repeats its translated caption.
				AppCore.SearchToolTip.SetToolTip(AppCore.SearchButton, AppCore.SearchButton.Text);
				AppCore.DownloadTab.Text = StringTranslator.Translate("Giriş");
				AppCore.LibraryTab.Text = StringTranslator.Translate("Kütüphane");
				AppCore.SettingsTab.Text = StringTranslator.Translate("Ayarlar");
				AppCore.DownloadButton.ToolTipText = StringTranslator.Translate("İndir");
				// The toolbar button shows the same translated word as its tooltip; AddButton
				// below does the same.
				AppCore.DownloadButton.Text = AppCore.DownloadButton.ToolTipText;
				AppCore.SetButtonText(AppCore.PauseButton, "Duraklat");
				AppCore.SetButtonText(AppCore.StopButton, "Durdur");
				AppCore.SetButtonText(AppCore.DeleteButton, "Sil");
				AppCore.SetButtonText(AppCore.PreviewButton, "Önizleme");
				AppCore.AddButton.ToolTipText = StringTranslator.Translate("Ekle");
				AppCore.AddButton.Text = AppCore.AddButton.ToolTipText;
				AppCore.SetButtonText(AppCore.CopyButton, "Kopyala");
				AppCore.DownloadMenuItem.Text = StringTranslator.Translate("İndir");
				AppCore.PauseMenuItem.Text = StringTranslator.Translate("Duraklat");
				AppCore.StopMenuItem.Text = StringTranslator.Translate("Durdur");
				AppCore.DeleteMenuItem.Text = StringTranslator.Translate("Sil");
				AppCore.PreviewMenuItem.Text = StringTranslator.Translate("Önizleme");
				AppCore.AddMenuItem.Text = StringTranslator.Translate("Ekle");
				AppCore.CopyMenuItem.Text = StringTranslator.Translate("Kopyala");
				AppCore.SetButtonText(AppCore.LibraryBackButton, "Geri");
				AppCore.SetButtonText(AppCore.LibraryForwardButton, "İleri");
				AppCore.SetButtonText(AppCore.LibraryHomeButton, "Giriş");
				AppCore.SetButtonText(AppCore.LibraryCopyButton, "Kopyala");
				AppCore.SetButtonText(AppCore.LibraryMoveButton, "Taşı");
				AppCore.SetButtonText(AppCore.LibraryDeleteButton, "Sil");
				AppCore.SetButtonText(AppCore.LibraryRenameButton, "Adlandır");
				AppCore.SetButtonText(AppCore.LibraryRefreshButton, "Yenile");
				AppCore.FolderBackMenuItem.Text = StringTranslator.Translate("Geri");
				AppCore.FolderForwardMenuItem.Text = StringTranslator.Translate("İleri");
				AppCore.FolderHomeMenuItem.Text = StringTranslator.Translate("Giriş");
				AppCore.FolderCopyMenuItem.Text = StringTranslator.Translate("Kopyala");
				AppCore.FolderMoveMenuItem.Text = StringTranslator.Translate("Taşı");
				AppCore.FolderDeleteMenuItem.Text = StringTranslator.Translate("Sil");
				AppCore.FolderRenameMenuItem.Text = StringTranslator.Translate("Adlandır");
				AppCore.FolderRefreshMenuItem.Text = StringTranslator.Translate("Yenile");
				// The file-list menu items reuse the folder-list texts, so each word is translated
				// once and both context menus read alike. They are still separate objects, because
				// a ToolStrip item can belong to only one strip or menu at a time.
				AppCore.FileBackMenuItem.Text = AppCore.FolderBackMenuItem.Text;
				AppCore.FileForwardMenuItem.Text = AppCore.FolderForwardMenuItem.Text;
				AppCore.FileHomeMenuItem.Text = AppCore.FolderHomeMenuItem.Text;
				AppCore.FileCopyMenuItem.Text = AppCore.FolderCopyMenuItem.Text;
				AppCore.FileMoveMenuItem.Text = AppCore.FolderMoveMenuItem.Text;
				AppCore.FileDeleteMenuItem.Text = AppCore.FolderDeleteMenuItem.Text;
				AppCore.FileRenameMenuItem.Text = AppCore.FolderRenameMenuItem.Text;
				AppCore.FileRefreshMenuItem.Text = AppCore.FolderRefreshMenuItem.Text;
				AppCore.SetButtonText(AppCore.ImportButton, "İçe Aktar");
				AppCore.SetButtonText(AppCore.ExportButton, "Dışa Aktar");
				AppCore.SetButtonText(AppCore.ResetButton, "Sıfırla");
				// Only the label is built here. Several numeric settings below, such as the
				// concurrent download count and the timeouts, accept a minimum of 0.
				AppCore.UnlimitedLabel.Text = "(0: " + StringTranslator.Translate("Sınırsız") + ")";
				
				// Each list gets its own ListeC instance; the watcher handlers call Sort after
				// adding or renaming items, and Sort uses these sorters.
				AppCore.FolderList.ListViewItemSorter = new ListeC();
				AppCore.FileList.ListViewItemSorter = new ListeC();
				
				// The type box and the default-file-type editor are both filled from turler, so a
				// stored index points to the same entry in both.
				foreach(string s in AppCore.turler)
				{
					AppCore.FileTypeBox.Items.Add(s);
				}
				
				// Controls are parented before boyutlandir runs, because it measures them through
				// Parent.ClientSize. A control without a parent makes its layout step throw, and
				// that step is skipped.
				Controls.Add(AppCore.SearchButton);
				Controls.Add(AppCore.FileTypeBox);
				Controls.Add(AppCore.MainTabs);
				Controls.Add(AppCore.SearchTextBox);
				Controls.Add(AppCore.StatusLabel);
				Controls.Add(AppCore.MainProgressBar);

				// Fixed mode gives every tab the same width whatever its caption.
				AppCore.MainTabs.SizeMode = TabSizeMode.Fixed;
				AppCore.MainTabs.ShowToolTips = true;
				AppCore.MainTabs.TabPages.Add(AppCore.DownloadTab);
				AppCore.MainTabs.TabPages.Add(AppCore.LibraryTab);
				AppCore.MainTabs.TabPages.Add(AppCore.SettingsTab);
				
				// Items appear on the strip in the order they are added, separators included.
				AppCore.DownloadTab.Controls.Add(AppCore.DownloadToolStrip);
				AppCore.DownloadToolStrip.Items.Add(AppCore.DownloadTab.ProgressBar);
				AppCore.DownloadToolStrip.Items.Add(AppCore.tumunuSecButon(AppCore.DownloadList, true));
				AppCore.DownloadToolStrip.Items.Add(new ToolStripSeparator());
				AppCore.DownloadToolStrip.Items.Add(AppCore.DownloadButton);
				AppCore.DownloadToolStrip.Items.Add(new ToolStripSeparator());
				AppCore.DownloadToolStrip.Items.Add(AppCore.PauseButton);
				AppCore.DownloadToolStrip.Items.Add(AppCore.StopButton);
				AppCore.DownloadToolStrip.Items.Add(AppCore.DeleteButton);
				AppCore.DownloadToolStrip.Items.Add(new ToolStripSeparator());
				AppCore.DownloadToolStrip.Items.Add(AppCore.PreviewButton);
				AppCore.DownloadToolStrip.Items.Add(AppCore.CopyButton);
				AppCore.DownloadToolStrip.Items.Add(new ToolStripSeparator());
				AppCore.DownloadToolStrip.Items.Add(AppCore.AddButton);
				// hakkindaButon is called once per strip, so each strip gets its own item; one
				// ToolStrip item cannot sit on two strips at once.
				AppCore.DownloadToolStrip.Items.Add(AppCore.hakkindaButon());
				
				AppCore.LibraryToolStrip.Items.Add(AppCore.LibraryTab.ProgressBar);
				AppCore.LibraryToolStrip.Items.Add(AppCore.tumunuSecButon());
				AppCore.LibraryToolStrip.Items.Add(new ToolStripSeparator());
				AppCore.LibraryToolStrip.Items.Add(AppCore.LibraryBackButton);
				AppCore.LibraryToolStrip.Items.Add(AppCore.LibraryForwardButton);
				AppCore.LibraryToolStrip.Items.Add(AppCore.LibraryRefreshButton);
				AppCore.LibraryToolStrip.Items.Add(AppCore.LibraryHomeButton);
				AppCore.LibraryToolStrip.Items.Add(new ToolStripSeparator());
				AppCore.LibraryToolStrip.Items.Add(AppCore.LibraryCopyButton);
				AppCore.LibraryToolStrip.Items.Add(AppCore.LibraryMoveButton);
				AppCore.LibraryToolStrip.Items.Add(AppCore.LibraryDeleteButton);
				AppCore.LibraryToolStrip.Items.Add(AppCore.LibraryRenameButton);
				AppCore.LibraryToolStrip.Items.Add(AppCore.hakkindaButon());

				// The download context menu offers the toolbar's actions in a different order. Its
				// items are distinct objects from the toolbar buttons and get their own handlers
				// below.
				AppCore.DownloadList.cms.Items.Add(AppCore.PreviewMenuItem);
				AppCore.DownloadList.cms.Items.Add(AppCore.CopyMenuItem);
				AppCore.DownloadList.cms.Items.Add(new ToolStripSeparator());
				AppCore.DownloadList.cms.Items.Add(AppCore.DownloadMenuItem);
				AppCore.DownloadList.cms.Items.Add(AppCore.PauseMenuItem);
				AppCore.DownloadList.cms.Items.Add(AppCore.StopMenuItem);
				AppCore.DownloadList.cms.Items.Add(AppCore.DeleteMenuItem);
				AppCore.DownloadList.cms.Items.Add(new ToolStripSeparator());
				AppCore.DownloadList.cms.Items.Add(AppCore.tumunuSecButon(AppCore.DownloadList));
				AppCore.DownloadList.cms.Items.Add(AppCore.AddMenuItem);

				AppCore.FolderList.cms.Items.Add(AppCore.FolderCopyMenuItem);
				AppCore.FolderList.cms.Items.Add(AppCore.FolderMoveMenuItem);
				AppCore.FolderList.cms.Items.Add(AppCore.FolderDeleteMenuItem);
				AppCore.FolderList.cms.Items.Add(AppCore.FolderRenameMenuItem);
				AppCore.FolderList.cms.Items.Add(new ToolStripSeparator());
				AppCore.FolderList.cms.Items.Add(AppCore.tumunuSecButon(AppCore.FolderList));
				AppCore.FolderList.cms.Items.Add(AppCore.FolderBackMenuItem);
				AppCore.FolderList.cms.Items.Add(AppCore.FolderForwardMenuItem);
				AppCore.FolderList.cms.Items.Add(AppCore.FolderRefreshMenuItem);
				AppCore.FolderList.cms.Items.Add(AppCore.FolderHomeMenuItem);

				AppCore.FileList.cms.Items.Add(AppCore.FileCopyMenuItem);
				AppCore.FileList.cms.Items.Add(AppCore.FileMoveMenuItem);
				AppCore.FileList.cms.Items.Add(AppCore.FileDeleteMenuItem);
				AppCore.FileList.cms.Items.Add(AppCore.FileRenameMenuItem);
				AppCore.FileList.cms.Items.Add(new ToolStripSeparator());
				AppCore.FileList.cms.Items.Add(AppCore.tumunuSecButon(AppCore.FileList));
				AppCore.FileList.cms.Items.Add(AppCore.FileBackMenuItem);
				AppCore.FileList.cms.Items.Add(AppCore.FileForwardMenuItem);
				AppCore.FileList.cms.Items.Add(AppCore.FileRefreshMenuItem);
				AppCore.FileList.cms.Items.Add(AppCore.FileHomeMenuItem);
				
				AppCore.SettingsToolStrip.Items.Add(AppCore.SettingsTab.ProgressBar);
				AppCore.SettingsToolStrip.Items.Add(AppCore.ImportButton);
				AppCore.SettingsToolStrip.Items.Add(AppCore.ExportButton);
				AppCore.SettingsToolStrip.Items.Add(AppCore.ResetButton);
				AppCore.SettingsToolStrip.Items.Add(new ToolStripSeparator());
				AppCore.SettingsToolStrip.Items.Add(AppCore.UnlimitedLabel);
				AppCore.SettingsToolStrip.Items.Add(AppCore.hakkindaButon());

				// Both lists share the download tab; boyutlandir stacks them, each taking half the
				// height below the toolstrip.
				AppCore.DownloadTab.Controls.Add(AppCore.DownloadList);
				AppCore.DownloadTab.Controls.Add(AppCore.LogList);
				
				AppCore.LibraryTab.Controls.Add(AppCore.LibraryToolStrip);
				AppCore.LibraryTab.Controls.Add(AppCore.FolderList);
				AppCore.LibraryTab.Controls.Add(AppCore.FileList);
				// The library and settings tabs are told which strip they hold, and the settings
				// tab also which content. The download tab gets no such assignment here.
				AppCore.LibraryTab.ToolStrip = AppCore.LibraryToolStrip;
				
				AppCore.SettingsTab.Controls.Add(AppCore.SettingsToolStrip);
				AppCore.SettingsTab.Controls.Add(AppCore.ayarlar);
				AppCore.SettingsTab.ToolStrip = AppCore.SettingsToolStrip;
				AppCore.SettingsTab.Content = AppCore.ayarlar;

				// Other code in this file relies on this column order. The file-list watcher
				// handlers write creation date, size and last-write date into SubItems 2, 3 and 4,
				// and the folder handlers write the two dates into SubItems 1 and 2. Reordering
				// columns means changing those indices too.
				AppCore.DownloadList.Columns.Add(StringTranslator.Translate("Bağlantı"));
				AppCore.DownloadList.Columns.Add(StringTranslator.Translate("Dosya Adı"));
				AppCore.DownloadList.Columns.Add(StringTranslator.Translate("Sunucu"));
				AppCore.DownloadList.Columns.Add(StringTranslator.Translate("Boyut"));
				AppCore.DownloadList.Columns.Add(StringTranslator.Translate("Durum"));
				AppCore.LogList.Columns.Add(StringTranslator.Translate("Tarih"));
				AppCore.LogList.Columns.Add(StringTranslator.Translate("İşlem"));
				AppCore.LogList.Columns.Add(StringTranslator.Translate("Durum"));
				AppCore.FolderList.Columns.Add(StringTranslator.Translate("Klasör Adı"));
				AppCore.FolderList.Columns.Add(StringTranslator.Translate("Oluşturma Tarihi"));
				AppCore.FolderList.Columns.Add(StringTranslator.Translate("Değiştirme Tarihi"));
				AppCore.FileList.Columns.Add(StringTranslator.Translate("Konum"));
				AppCore.FileList.Columns.Add(StringTranslator.Translate("Dosya Adı"));
				AppCore.FileList.Columns.Add(StringTranslator.Translate("Oluşturma Tarihi"));
				AppCore.FileList.Columns.Add(StringTranslator.Translate("Boyut"));
				AppCore.FileList.Columns.Add(StringTranslator.Translate("Değiştirme Tarihi"));

				// The type box width is computed after its items are added, so cbBoyut sees the
				// full list.
				AppCore.FileTypeBox.Width = AppCore.cbBoyut(AppCore.FileTypeBox);
				AppCore.SearchButton.Image = AppCore.resimler.Images["arama"];
				AppCore.SearchButton.AutoSize = false;
				AppCore.SearchButton.TextImageRelation = TextImageRelation.ImageBeforeText;
				AppCore.SearchButton.ImageAlign = ContentAlignment.MiddleCenter;
				AppCore.SearchButton.AutoSize = true;
				// Automatic sizing is turned off on these controls so the heights assigned next
				// stay at the type box height, which keeps the search row aligned.
				AppCore.FileTypeBox.AutoSize = false;
				AppCore.StatusLabel.AutoSize = false;
				AppCore.MainProgressBar.AutoSize = false;
				AppCore.SearchTextBox.AutoSize = false;
				AppCore.SearchButton.Height = AppCore.FileTypeBox.Height;
				AppCore.StatusLabel.Height = AppCore.FileTypeBox.Height;
				AppCore.MainProgressBar.Height = AppCore.FileTypeBox.Height;
				AppCore.SearchTextBox.Height = AppCore.FileTypeBox.Height;
				AppCore.SearchButton.Cursor = Cursors.Hand;
				// The status label starts with a fixed text from AppCore. Its click handler below
				// opens that text with Process.Start only while the label still shows it
				// unchanged.
				AppCore.StatusLabel.Text = AppCore.alikoker;
				AppCore.StatusLabel.TextAlign = ContentAlignment.MiddleLeft;
				AppCore.ayarla(this);
				AppCore.ayarla(AppCore.SearchButton);
				AppCore.ayarla(AppCore.SearchTextBox);
				AppCore.ayarla(AppCore.FileTypeBox);
				AppCore.ayarla(AppCore.DownloadList);
				AppCore.ayarla(AppCore.LogList);
				AppCore.ayarla(AppCore.ayarlar);
				AppCore.ayarla(AppCore.MainTabs);
				AppCore.ayarla(AppCore.DownloadTab);
				AppCore.ayarla(AppCore.LibraryTab);
				AppCore.ayarla(AppCore.SettingsTab);

				// Each list is given the tab page that hosts it.
				AppCore.DownloadList.tpOnce = AppCore.DownloadTab;
				AppCore.LogList.tpOnce = AppCore.DownloadTab;
				AppCore.FolderList.tpOnce = AppCore.LibraryTab;
				AppCore.FileList.tpOnce = AppCore.LibraryTab;
				
				// The search box gets the initial focus; if that fails, focus simply stays where
				// it was.
				try
				{
					ActiveControl = AppCore.SearchTextBox;
				}

				catch{}
				
				// Double-clicking the tab strip calls sekmeKapat, the same action as Ctrl+W.
				AppCore.MainTabs.DoubleClick += delegate
				{
					AppCore.sekmeKapat();
				};

				AppCore.SearchButton.Click += delegate
				{
					AppCore.Search();
				};

				// Toolbar buttons pass only the list and the action to gorevler. The matching
				// context-menu items below also pass the list's sag value and true.
				AppCore.DownloadButton.Click += delegate
				{
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.basla);
				};

				AppCore.PauseButton.Click += delegate
				{
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.duraklat);
				};
				
				AppCore.StopButton.Click += delegate
				{
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.durdur);
				};

				AppCore.DeleteButton.Click += delegate
				{
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.Delete);
				};

				AppCore.PreviewButton.Click += delegate
				{
					AppCore.onizleme(AppCore.DownloadTab, AppCore.DownloadList);
				};

				// The toolbar Add button, Ctrl+N and Ctrl+V all pass the clipboard text to
				// girisIndir, whereas the Add menu item calls it with no argument.
				AppCore.AddButton.Click += delegate
				{
					AppCore.girisIndir(AppCore.GetClipboardText());
				};

				AppCore.CopyButton.Click += delegate
				{
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.kopyala);
				};

				// Back, forward and home navigation all go through klasorAc, with geri, ileri or
				// the stored library folder.
				AppCore.LibraryBackButton.Click += delegate
				{
					AppCore.klasorAc(AppCore.geri);
				};

				AppCore.LibraryForwardButton.Click += delegate
				{
					AppCore.klasorAc(AppCore.ileri);
				};

				AppCore.LibraryHomeButton.Click += delegate
				{
					AppCore.klasorAc(AppCore.GKlasor);
				};

				AppCore.LibraryCopyButton.Click += delegate
				{
					AppCore.kutuphaneGorevleri(AppCore.gorev.kopyala);
				};

				AppCore.LibraryMoveButton.Click += delegate
				{
					AppCore.kutuphaneGorevleri(AppCore.gorev.tasi);
				};

				AppCore.LibraryDeleteButton.Click += delegate
				{
					AppCore.kutuphaneGorevleri(AppCore.gorev.Delete);
				};

				AppCore.LibraryRenameButton.Click += delegate
				{
					AppCore.kutuphaneGorevleri(AppCore.gorev.adlandir);
				};

				// Refresh reopens whatever folder FolderWatcher currently watches, so the
				// watcher's path acts as the current location of the library view.
				AppCore.LibraryRefreshButton.Click += delegate
				{
					AppCore.klasorAc(AppCore.FolderWatcher.Path);
				};

				// The search box and the search button turn renk3 while focused or hovered and go
				// back to renk1 afterwards.
				AppCore.SearchTextBox.GotFocus += delegate
				{
					AppCore.SearchTextBox.BackColor = AppCore.renk3;
				};
				
				AppCore.SearchTextBox.LostFocus += delegate
				{
					AppCore.SearchTextBox.BackColor = AppCore.renk1;
				};
				
				AppCore.SearchButton.MouseEnter += delegate
				{
					AppCore.SearchButton.BackColor = AppCore.renk3;
				};
				
				AppCore.SearchButton.MouseLeave += delegate
				{
					AppCore.SearchButton.BackColor = AppCore.renk1;
				};
				
				AppCore.StatusLabel.Click += delegate
				{
					// Comparing the label text keeps status messages shown later from being passed
					// to Process.Start.
					if(AppCore.StatusLabel.Text == AppCore.alikoker) Process.Start(AppCore.StatusLabel.Text);
				};

				AppCore.DownloadMenuItem.Click += delegate
				{
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.basla, AppCore.DownloadList.sag, true);
				};

				AppCore.PauseMenuItem.Click += delegate
				{
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.duraklat, AppCore.DownloadList.sag, true);
				};

				AppCore.StopMenuItem.Click += delegate
				{
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.durdur, AppCore.DownloadList.sag, true);
				};

				AppCore.DeleteMenuItem.Click += delegate
				{
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.Delete, AppCore.DownloadList.sag, true);
				};

				AppCore.PreviewMenuItem.Click += delegate
				{
					AppCore.onizleme(AppCore.DownloadTab, AppCore.DownloadList.sag);
				};

				AppCore.AddMenuItem.Click += delegate
				{
					AppCore.girisIndir();
				};

				// panoYaz runs before the copy task is started for the list's sag value.
				AppCore.CopyMenuItem.Click += delegate
				{
					AppCore.panoYaz();
					AppCore.gorevler(AppCore.DownloadList, AppCore.gorev.kopyala, AppCore.DownloadList.sag, true);
				};

				AppCore.FolderBackMenuItem.Click += delegate
				{
					AppCore.klasorAc(AppCore.geri);
				};

				AppCore.FolderForwardMenuItem.Click += delegate
				{
					AppCore.klasorAc(AppCore.ileri);
				};

				AppCore.FolderHomeMenuItem.Click += delegate
				{
					AppCore.klasorAc(AppCore.GKlasor);
				};

				// The destination folder is asked for with girisKlasor at click time, before
				// kutuphaneGorevi runs. Delete and rename pass null as the destination because
				// they need none. The file-list copy and move items below follow the same pattern.
				AppCore.FolderCopyMenuItem.Click += delegate
				{
					AppCore.kutuphaneGorevi(AppCore.FolderList, AppCore.gorev.kopyala, AppCore.FolderList.sag, true, AppCore.girisKlasor(null, null, false));
				};

				AppCore.FolderMoveMenuItem.Click += delegate
				{
					AppCore.kutuphaneGorevi(AppCore.FolderList, AppCore.gorev.tasi, AppCore.FolderList.sag, true, AppCore.girisKlasor(null, null, false));
				};
				
				AppCore.FolderDeleteMenuItem.Click += delegate
				{
					AppCore.kutuphaneGorevi(AppCore.FolderList, AppCore.gorev.Delete, AppCore.FolderList.sag, true, null);
				};
				
				AppCore.FolderRenameMenuItem.Click += delegate
				{
					AppCore.kutuphaneGorevi(AppCore.FolderList, AppCore.gorev.adlandir, AppCore.FolderList.sag, true, null);
				};

				AppCore.FolderRefreshMenuItem.Click += delegate
				{
					AppCore.klasorAc(AppCore.FolderWatcher.Path);
				};
				
				AppCore.FileBackMenuItem.Click += delegate
				{
					AppCore.klasorAc(AppCore.geri);
				};

				AppCore.FileForwardMenuItem.Click += delegate
				{
					AppCore.klasorAc(AppCore.ileri);
				};

				AppCore.FileHomeMenuItem.Click += delegate
				{
					AppCore.klasorAc(AppCore.GKlasor);
				};

				AppCore.FileCopyMenuItem.Click += delegate
				{
					AppCore.kutuphaneGorevi(AppCore.FileList, AppCore.gorev.kopyala, AppCore.FileList.sag, true, AppCore.girisKlasor(null, null, false));
				};

				AppCore.FileMoveMenuItem.Click += delegate
				{
					AppCore.kutuphaneGorevi(AppCore.FileList, AppCore.gorev.tasi, AppCore.FileList.sag, true, AppCore.girisKlasor(null, null, false));
				};
				
				AppCore.FileDeleteMenuItem.Click += delegate
				{
					AppCore.kutuphaneGorevi(AppCore.FileList, AppCore.gorev.Delete, AppCore.FileList.sag, true, null);
				};
				
				AppCore.FileRenameMenuItem.Click += delegate
				{
					AppCore.kutuphaneGorevi(AppCore.FileList, AppCore.gorev.adlandir, AppCore.FileList.sag, true, null);
				};

				AppCore.FileRefreshMenuItem.Click += delegate
				{
					AppCore.klasorAc(AppCore.FolderWatcher.Path);
				};

				// Importing, exporting and resetting settings are left entirely to AppCore.
				AppCore.ImportButton.Click += delegate
				{
					AppCore.ayarIc();
				};

				AppCore.ExportButton.Click += delegate
				{
					AppCore.ayarDis();
				};

				AppCore.ResetButton.Click += delegate
				{
					AppCore.ayarSifirla();
				};
				
				AppCore.StatusLabel.Cursor = Cursors.Hand;
				
				// Layout runs here once all controls are parented and the search-row heights are
				// fixed, before any later resize event.
				boyutlandir();

				// Each tab records its image key in Resim and gets the matching ImageIndex.
				// IndexOfKey returns -1 when the key is missing, which shows no image, and any
				// exception skips only that tab.
				AppCore.DownloadTab.Resim = "giris";

				try
				{
					AppCore.DownloadTab.ImageIndex = AppCore.resimler.Images.IndexOfKey("giris");
				}

				catch{}

				AppCore.LibraryTab.Resim = "kutuphane";
				
				try
				{
					AppCore.LibraryTab.ImageIndex = AppCore.resimler.Images.IndexOfKey("kutuphane");
				}

				catch{}

				AppCore.SettingsTab.Resim = "ayarlar";
				
				try
				{
					AppCore.SettingsTab.ImageIndex = AppCore.resimler.Images.IndexOfKey("ayarlar");
				}

				catch{}

				// The shared image list is attached to the tab control and the three toolstrips,
				// so the ImageKey names set next resolve against the keys built by the
				// resource-loading loop.
				AppCore.MainTabs.ImageList = AppCore.resimler;
				AppCore.DownloadToolStrip.ImageList = AppCore.resimler;
				AppCore.LibraryToolStrip.ImageList = AppCore.resimler;
				AppCore.SettingsToolStrip.ImageList = AppCore.resimler;
				
				AppCore.DownloadButton.ImageKey = "indir";
				AppCore.PauseButton.ImageKey = "duraklat";
				AppCore.StopButton.ImageKey = "durdur";
				AppCore.DeleteButton.ImageKey = "sil";
				AppCore.PreviewButton.ImageKey = "onizleme";
				AppCore.AddButton.ImageKey = "ekle";
				AppCore.CopyButton.ImageKey = "kopyala";
				
				AppCore.DownloadMenuItem.ImageKey = "indir";
				AppCore.PauseMenuItem.ImageKey = "duraklat";
				AppCore.StopMenuItem.ImageKey = "durdur";
				AppCore.DeleteMenuItem.ImageKey = "sil";
				AppCore.PreviewMenuItem.ImageKey = "onizleme";
				AppCore.AddMenuItem.ImageKey = "ekle";
				AppCore.CopyMenuItem.ImageKey = "kopyala";
				
				AppCore.LibraryBackButton.ImageKey = "geri";
				AppCore.LibraryForwardButton.ImageKey = "ileri";
				AppCore.LibraryHomeButton.ImageKey = "girisklasor";
				AppCore.LibraryCopyButton.ImageKey = "kopyala";
				AppCore.LibraryMoveButton.ImageKey = "tasi";
				AppCore.LibraryDeleteButton.ImageKey = "sil";
				AppCore.LibraryRenameButton.ImageKey = "adlandir";
				AppCore.LibraryRefreshButton.ImageKey = "yenile";
				
				AppCore.FolderBackMenuItem.ImageKey = "geri";
				AppCore.FolderForwardMenuItem.ImageKey = "ileri";
				AppCore.FolderHomeMenuItem.ImageKey = "girisklasor";
				AppCore.FolderCopyMenuItem.ImageKey = "kopyala";
				AppCore.FolderMoveMenuItem.ImageKey = "tasi";
				AppCore.FolderDeleteMenuItem.ImageKey = "sil";
				AppCore.FolderRenameMenuItem.ImageKey = "adlandir";
				AppCore.FolderRefreshMenuItem.ImageKey = "yenile";

				AppCore.FileBackMenuItem.ImageKey = "geri";
				AppCore.FileForwardMenuItem.ImageKey = "ileri";
				AppCore.FileHomeMenuItem.ImageKey = "girisklasor";
				AppCore.FileCopyMenuItem.ImageKey = "kopyala";
				AppCore.FileMoveMenuItem.ImageKey = "tasi";
				AppCore.FileDeleteMenuItem.ImageKey = "sil";
				AppCore.FileRenameMenuItem.ImageKey = "adlandir";
				AppCore.FileRefreshMenuItem.ImageKey = "yenile";

				AppCore.ImportButton.ImageKey = "iceaktar";
				AppCore.ExportButton.ImageKey = "disaaktar";
				AppCore.ResetButton.ImageKey = "sifirla";
				
				// Taskbar progress is set up only after the window's controls exist.
				TaskbarProgress.ayarla();

				// Every setting below follows one pattern. An option object holds the setting key
				// and the editor returned by ayarlar.Ekle, the stored value is loaded into the
				// editor, and only then is the save handler attached, so loading never writes the
				// value back. A failed cast, read or assignment jumps to the catch before the
				// handler is attached, leaving that editor without saving.
				try
				{
					LanguageOption bNum = new LanguageOption();
					bNum.ayar = "GDil";
					// A section name is passed as the third argument on the first editor of each
					// group and left out on the rest of that group.
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Dil", AppCore.diller, "Genel Ayarlar");
					// A stored index outside the language list makes the SelectedIndex assignment
					// throw, so the handler is not attached.
					bNum.Editor.SelectedIndex = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.SelectedIndexChanged += bNum.SaveLanguage;
				}
				
				catch{}

				try
				{
					LibraryFolderOption bNum = new LibraryFolderOption();
					bNum.ayar = "GKlasor";
					// With null arguments Ekle yields a button. TextChanged is hooked before Text
					// is set, so the tooltip already shows the loaded folder path.
					bNum.Editor = (Button)AppCore.ayarlar.Ekle("Kütüphane klasörü", null, null);
					bNum.Editor.TextChanged += bNum.ShowLibraryTooltip;
					bNum.Editor.Text = Ayar.okuString(bNum.ayar);
					bNum.Editor.Click += bNum.SaveLibraryFolder;
				}
				
				catch{}

				try
				{
					ToolbarLabelsOption bNum = new ToolbarLabelsOption();
					bNum.ayar = "GYaziGizle";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Araç çubuğunda etiketleri gizle", new string[]{"Kapalı", "Açık"});
					// On/off settings map to a two-entry box: false selects index 0 and true index
					// 1, and the save handler writes that index back.
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveToolbarLabels;
				}
				
				catch{}

				try
				{
					MinimizeToTrayOption bNum = new MinimizeToTrayOption();
					bNum.ayar = "GTBKucult";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Görev çubuğuna küçült", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveMinimizeToTray;
				}
				
				catch{}

				try
				{
					NewVersionCheckOption bNum = new NewVersionCheckOption();
					bNum.ayar = "GYeniSurum";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Yeni sürüm kontrolü", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveNewVersionCheck;
				}
				
				catch{}
				
				try
				{
					DefaultFileTypeOption bNum = new DefaultFileTypeOption();
					bNum.ayar = "ATur";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Varsayılan dosya türü", AppCore.turler, "Arama");
					bNum.Editor.SelectedIndex = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.SelectedIndexChanged += bNum.SaveDefaultFileType;
				}
				
				catch{}

				try
				{
					ResultCountOption bNum = new ResultCountOption();
					bNum.ayar = "ASonucMiktar";
					// NumericUpDown.Value throws for a number outside its range, so a stored
					// result count outside 1 to 400 leaves this editor without its handler.
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Sonuç miktarı", new object[]{1, 400});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveResultCount;
				}
				
				catch{}

				try
				{
					InfoFetchOption bNum = new InfoFetchOption();
					bNum.ayar = "ABilgiGetir";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Boyut ve tür bilgilerini getir", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveInfoFetch;
				}
				
				catch{}

				try
				{
					MoveFilteredOption bNum = new MoveFilteredOption();
					bNum.ayar = "FAsagiTasi";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Filtrelenenleri aşağı taşı", new string[]{"Kapalı", "Açık"}, "Filtreleme");
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveMoveFiltered;
				}
				
				catch{}

				try
				{
					SkipSelectedOption bNum = new SkipSelectedOption();
					bNum.ayar = "FSecme";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Seçimde filtrelenenleri atla", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveSkipSelected;
				}
				
				catch{}
				
				try
				{
					SkipCompletedOption bNum = new SkipCompletedOption();
					bNum.ayar = "DTamamSecme";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Seçimde indirilenleri atla", new string[]{"Kapalı", "Açık"}, "İndirme");
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveSkipCompleted;
				}
				
				catch{}
				
				try
				{
					ConcurrentDownloadOption bNum = new ConcurrentDownloadOption();
					bNum.ayar = "DMiktar";
					// The range starts at 0, the value the unlimited label refers to.
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Eş zamanlı indirme adedi", new object[]{0, 10});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveConcurrentCount;
				}
				
				catch{}

				try
				{
					PartCountOption bNum = new PartCountOption();
					bNum.ayar = "DParcaSayi";
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Parça sayısı", new object[]{1, 10});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SavePartCount;
				}
				
				catch{}

				try
				{
					CategoryFolderOption bNum = new CategoryFolderOption();
					bNum.ayar = "DKategori";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Konuyla ilgili klasöre indir", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveCategoryFolder;
				}
				
				catch{}

				try
				{
					KeepSearchTabOption bNum = new KeepSearchTabOption();
					bNum.ayar = "DAramaSekmesindeKal";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Arama sekmesinde kal", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveKeepSearchTab;
				}
				
				catch{}

				try
				{
					ViewerOption bNum = new ViewerOption();
					bNum.ayar = "OGoruntuleyici";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Varsayılan görüntüleyici", AppCore.goruntuleyici, "Önizleme");
					bNum.Editor.SelectedIndex = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.SelectedIndexChanged += bNum.SaveViewer;
				}
				
				catch{}

				try
				{
					AdvancedPreviewOption bNum = new AdvancedPreviewOption();
					bNum.ayar = "OGelismisMod";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Gelişmiş önizleme modu", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveAdvancedPreview;
				}
				
				catch{}

				try
				{
					TabWarningOption bNum = new TabWarningOption();
					bNum.ayar = "OSekmeAcilirkenUyar";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Çok sayıda sekme açılırken uyar", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveTabWarning;
				}
				
				catch{}

				try
				{
					BlockWarningsOption bNum = new BlockWarningsOption();
					bNum.ayar = "OUyariEngelle";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Tarayıcı uyarılarını engelle", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveBlockWarnings;
				}
				
				catch{}

				try
				{
					GoToTabOption bNum = new GoToTabOption();
					bNum.ayar = "OSekmeyeGec";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("İlgili sekmeye geç", new string[]{"Kapalı", "Açık"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveGoToTab;
				}
				
				catch{}

				try
				{
					FileNameSourceOption bNum = new FileNameSourceOption();
					bNum.ayar = "IDosyaAdBaslik";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Kaynak", new string[]{"URL", "Başlık"}, "İsimlendirme");
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveFileNameSource;
				}
				
				catch{}
				
				try
				{
					ExtensionOption bNum = new ExtensionOption();
					bNum.ayar = "ITur";
					// The entries are sample file names that show naming patterns; only the chosen
					// index is stored.
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("Tür", new string[]{"Ahmet YILMAZ.pdf", "Ahmet Yılmaz.pdf", "ahmet.yilmaz.pdf", "ahmet-yilmaz.pdf", "ahmet_yilmaz.pdf", "ahmet+yilmaz.pdf", "ahmet yilmaz.pdf", "ahmet,yilmaz.pdf"});
					bNum.Editor.SelectedIndex = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.SelectedIndexChanged += bNum.SaveExtension;
				}
				
				catch{}
				
				try
				{
					HighPriorityOption bNum = new HighPriorityOption();
					bNum.ayar = "PYuksekOncelik";
					// The process priority editor uses the same 0/1 mapping as the on/off
					// settings.
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("İşlem önceliği", new string[]{"Normal", "Yüksek"}, "Performans");
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveHighPriority;
				}
				
				catch{}

				try
				{
					ThreadPriorityOption bNum = new ThreadPriorityOption();
					bNum.ayar = "PYuksekIsParcacikOncelik";
					bNum.Editor = (ComboBox)AppCore.ayarlar.Ekle("İş parçacığı önceliği", new string[]{"Normal", "Yüksek"});
					bNum.Editor.SelectedIndex = Ayar.okuBool(bNum.ayar) ? 1 : 0;
					bNum.Editor.SelectedIndexChanged += bNum.SaveThreadPriority;
				}
				
				catch{}
				
				try
				{
					BufferSizeOption bNum = new BufferSizeOption();
					bNum.ayar = "PBufferBoyut";
					// Accepted buffer sizes run from 100 to 65536.
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Arabellek boyutu", new object[]{100, 65536});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveBufferSize;
				}
				
				catch{}

				try
				{
					FileNameTimeoutOption bNum = new FileNameTimeoutOption();
					bNum.ayar = "TDosyaAd";
					// All the timeout editors share the range 0 to 100000; this one also opens the
					// timeout group.
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Dosya adı getirme", new object[]{0, 100000}, "Zaman Aşımı");
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveFileNameTimeout;
				}
				
				catch{}

				try
				{
					SingleSearchTimeoutOption bNum = new SingleSearchTimeoutOption();
					bNum.ayar = "TDosyaArama";
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Arama (Tekil)", new object[]{0, 100000});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveSingleSearchTimeout;
				}
				
				catch{}

				try
				{
					FullSearchTimeoutOption bNum = new FullSearchTimeoutOption();
					bNum.ayar = "TDosyaAramaTum";
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Arama (Tüm)", new object[]{0, 100000});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveFullSearchTimeout;
				}
				
				catch{}

				try
				{
					SingleInfoTimeoutOption bNum = new SingleInfoTimeoutOption();
					bNum.ayar = "TDosyaBilgi";
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Bilgi getirme (Tekil)", new object[]{0, 100000});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveSingleInfoTimeout;
				}
				
				catch{}

				try
				{
					FullInfoTimeoutOption bNum = new FullInfoTimeoutOption();
					bNum.ayar = "TDosyaBilgiTum";
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Bilgi getirme (Tüm)", new object[]{0, 100000});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveFullInfoTimeout;
				}
				
				catch{}

				try
				{
					SizeTimeoutOption bNum = new SizeTimeoutOption();
					bNum.ayar = "TDosyaBoyut";
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Boyut bilgisi getirme", new object[]{0, 100000});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveSizeTimeout;
				}
				
				catch{}

				try
				{
					ServerTimeoutOption bNum = new ServerTimeoutOption();
					bNum.ayar = "TDosyaSunucu";
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("Sunucu bilgisi getirme", new object[]{0, 100000});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveServerTimeout;
				}
				
				catch{}

				try
				{
					UnknownDownloadTimeoutOption bNum = new UnknownDownloadTimeoutOption();
					bNum.ayar = "TIndirBilinmeyen";
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("İndirme (Bilinmeyen)", new object[]{0, 100000});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveUnknownDownloadTimeout;
				}
				
				catch{}

				try
				{
					DownloadKbTimeoutOption bNum = new DownloadKbTimeoutOption();
					bNum.ayar = "TIndirKB";
					bNum.Editor = (NumericUpDown)AppCore.ayarlar.Ekle("İndirme (KB)", new object[]{0, 100000});
					bNum.Editor.Value = Ayar.ReadInt(bNum.ayar);
					bNum.Editor.ValueChanged += bNum.SaveDownloadKbTimeout;
				}
				
				catch{}

				// One extra row is added to the settings layout after the last editor.
				AppCore.ayarlar.RowCount += 1;
				
				// The default file type and the process priority are applied once at startup;
				// their save handlers apply them again on each later change.
				Ayar.ApplySetting("ATur");
				Ayar.ApplySetting("PYuksekOncelik");
				
				// Each watcher covers only the current folder, not the folders below it.
				AppCore.FolderWatcher.IncludeSubdirectories = false;
				AppCore.FolderWatcher.Changed += new FileSystemEventHandler(FolderWatcher_Changed);
				AppCore.FolderWatcher.Created += new FileSystemEventHandler(FolderWatcher_Created);
				AppCore.FolderWatcher.Deleted += new FileSystemEventHandler(FolderWatcher_Deleted);
				AppCore.FolderWatcher.Renamed += new RenamedEventHandler(FolderWatcher_Renamed);
				// The folder watcher only reports file-name changes and the subfolder watcher
				// below only reports directory-name changes, so each handler set updates only its own
				// list.
				AppCore.FolderWatcher.NotifyFilter = NotifyFilters.FileName;

				AppCore.SubfolderWatcher.IncludeSubdirectories = false;
				AppCore.SubfolderWatcher.Changed += new FileSystemEventHandler(SubfolderWatcher_Changed);
				AppCore.SubfolderWatcher.Created += new FileSystemEventHandler(SubfolderWatcher_Created);
				AppCore.SubfolderWatcher.Deleted += new FileSystemEventHandler(SubfolderWatcher_Deleted);
				AppCore.SubfolderWatcher.Renamed += new RenamedEventHandler(SubfolderWatcher_Renamed);
				AppCore.SubfolderWatcher.NotifyFilter = NotifyFilters.DirectoryName;

				// Every kind of event from the parent watcher goes to one handler, which only
				// checks whether the current folder still exists.
				AppCore.ParentFolderWatcher.IncludeSubdirectories = false;
				AppCore.ParentFolderWatcher.Changed += new FileSystemEventHandler(ParentFolderWatcher_Changed);
				AppCore.ParentFolderWatcher.Created += new FileSystemEventHandler(ParentFolderWatcher_Changed);
				AppCore.ParentFolderWatcher.Deleted += new FileSystemEventHandler(ParentFolderWatcher_Changed);
				AppCore.ParentFolderWatcher.Renamed += new RenamedEventHandler(ParentFolderWatcher_Changed);
				AppCore.ParentFolderWatcher.NotifyFilter = NotifyFilters.DirectoryName;
				
				try
				{
					// Triples the default internal buffer so bursts of changes in a busy download
					// folder are less likely to overflow and drop events; the subfolder watcher then
					// gets the same size, and a rejected size leaves both at their defaults.
					AppCore.FolderWatcher.InternalBufferSize *= 3;
					AppCore.SubfolderWatcher.InternalBufferSize = AppCore.FolderWatcher.InternalBufferSize;
				}

				catch{}
				
				AppCore.bwKlasor.tekrarlanabilir = true;
				
				// Rebuilds both library lists for FolderWatcher.Path. Both watchers are switched
				// off first, and every watcher handler checks EnableRaisingEvents, so events
				// raised during the rebuild leave the lists alone. If anything after that throws,
				// for example on a missing or unreadable folder, the catch leaves the lists empty
				// and both watchers off until the next successful rebuild.
				AppCore.bwKlasor.DoWork += delegate
				{
					try
					{
						AppCore.FolderWatcher.EnableRaisingEvents = false;
						AppCore.SubfolderWatcher.EnableRaisingEvents = false;
						AppCore.FolderList.Items.Clear();
						AppCore.FileList.Items.Clear();
						AppCore.FolderList.st.Clear();
						AppCore.FileList.st.Clear();
						string s;

						try
						{
							// The tab shows the translated "Kütüphane" when the current folder is
							// the library folder. Both are compared by full path, so relative and
							// absolute forms of one path match. Otherwise the tab shows the
							// folder's last name segment, e.g. "Reports" for C:\Docs\Reports. For
							// a root such as D:\ that segment is empty, and gecerli decides
							// whether the name or the full path is shown.
							if(Path.GetFullPath(AppCore.FolderWatcher.Path) == Path.GetFullPath(AppCore.GKlasor))
							{
								AppCore.LibraryTab.Text = StringTranslator.Translate("Kütüphane");
							}

							else
							{
								s = Path.GetFileName(AppCore.FolderWatcher.Path);
								AppCore.LibraryTab.Text = AppCore.gecerli(s) ? s : AppCore.FolderWatcher.Path;
							}
						}
						
						catch{}

						// Items are collected first and added with one AddRange per list; a null
						// from CreateFolderItem or CreateFileItem is skipped.
						var ls = new List<ListViewItem>();

						foreach(string s1 in Directory.GetDirectories(AppCore.FolderWatcher.Path))
						{
							var t = AppCore.CreateFolderItem(Path.GetFileName(s1), s1);
							if(t != null) ls.Add(t);
						}

						if(ls.Count > 0)
						{
							AppCore.FolderList.Items.AddRange(ls.ToArray());
							ls.Clear();
						}
						
						ls = new List<ListViewItem>();

						foreach(string s1 in Directory.GetFiles(AppCore.FolderWatcher.Path))
						{
							var t = AppCore.CreateFileItem(Path.GetFileName(s1), s1);
							if(t != null) ls.Add(t);
						}

						if(ls.Count > 0)
						{
							AppCore.FileList.Items.AddRange(ls.ToArray());
							ls.Clear();
						}

						ls = null;
						// The watchers are re-enabled only after both lists are filled.
						AppCore.FolderWatcher.EnableRaisingEvents = true;
						AppCore.SubfolderWatcher.EnableRaisingEvents = true;
					}
					
					catch{}
				};

				// The library folder is opened only after the worker and the watchers are wired.
				AppCore.klasorAc(AppCore.GKlasor);
				
				// The update check runs only when GYeniSurum is on.
				if(Ayar.okuBool("GYeniSurum")) AppCore.kontrolGuncelleme();
			}
			
			catch{}
		}
		
		/// <summary>
		/// Shuts down in a fixed order. Input is blocked and the window hidden, every job is
		/// finished and disposed, and then each watcher is stopped before it is disposed.
		/// base.OnFormClosing comes last and sits inside the try, so an earlier exception skips it
		/// and FormClosing handlers are not raised. The close is never cancelled here.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			try
			{
				Enabled = false;
				Hide();
			
				// Null entries are skipped; for each job, Bitir is called before Dispose.
				for(int i = 0; i < AppCore.JobList.Count; i++)
				{
					if(AppCore.JobList[i] != null)
					{
						AppCore.JobList[i].Bitir();
						AppCore.JobList[i].Dispose();
					}
				}

				AppCore.JobList.Clear();

				AppCore.FolderWatcher.EnableRaisingEvents = false;
				AppCore.FolderWatcher.Dispose();

				AppCore.SubfolderWatcher.EnableRaisingEvents = false;
				AppCore.SubfolderWatcher.Dispose();
				
				AppCore.ParentFolderWatcher.EnableRaisingEvents = false;
				AppCore.ParentFolderWatcher.Dispose();
				
				base.OnFormClosing(e);
			}
			
			catch{}
		}
	
		/// <summary>
		/// Handles keyboard shortcuts but always returns base.ProcessCmdKey, so a handled key still
		/// reaches the focused control. keyData must match exactly, so for example Ctrl+Shift+Q
		/// does not exit.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			try
			{
				switch(keyData)
				{
					case Keys.Q | Keys.Control:
					{
						Application.Exit();
						break;
					}
					
					case Keys.F | Keys.Control:
					case Keys.T | Keys.Control:
					{
						AppCore.SearchTextBox.Focus();
						break;
					}
					
					case Keys.N | Keys.Control:
					{
						AppCore.girisIndir(AppCore.GetClipboardText());
						break;
					}
					
					// Because the keystroke still reaches the search box, Ctrl+V there pastes
					// normally; anywhere else the clipboard text goes to girisIndir.
					case Keys.V | Keys.Control:
					{
						if(!AppCore.SearchTextBox.Focused)
						{
							AppCore.girisIndir(AppCore.GetClipboardText());
						}

						break;
					}
					
					case Keys.W | Keys.Control:
					{
						AppCore.sekmeKapat();
						break;
					}
					
					// Ctrl with a digit from 1 to 9, on either the main row or the keypad, selects
					// tab index 0 to 8. Ctrl+J, Ctrl+L and Ctrl+S are extra aliases for the first
					// three.
					case Keys.D1 | Keys.Control:
					case Keys.J | Keys.Control:
					case Keys.NumPad1 | Keys.Control:
					{
						AppCore.sekmeGec(0);
						break;
					}
					
					case Keys.D2 | Keys.Control:
					case Keys.L | Keys.Control:
					case Keys.NumPad2 | Keys.Control:
					{
						AppCore.sekmeGec(1);
						break;
					}
					
					case Keys.D3 | Keys.Control:
					case Keys.S | Keys.Control:
					case Keys.NumPad3 | Keys.Control:
					{
						AppCore.sekmeGec(2);
						break;
					}
					
					case Keys.D4 | Keys.Control:
					case Keys.NumPad4 | Keys.Control:
					{
						AppCore.sekmeGec(3);
						break;
					}
					
					case Keys.D5 | Keys.Control:
					case Keys.NumPad5 | Keys.Control:
					{
						AppCore.sekmeGec(4);
						break;
					}
					
					case Keys.D6 | Keys.Control:
					case Keys.NumPad6 | Keys.Control:
					{
						AppCore.sekmeGec(5);
						break;
					}
					
					case Keys.D7 | Keys.Control:
					case Keys.NumPad7 | Keys.Control:
					{
						AppCore.sekmeGec(6);
						break;
					}
					
					case Keys.D8 | Keys.Control:
					case Keys.NumPad8 | Keys.Control:
					{
						AppCore.sekmeGec(7);
						break;
					}
					
					case Keys.D9 | Keys.Control:
					case Keys.NumPad9 | Keys.Control:
					{
						AppCore.sekmeGec(8);
						break;
					}
					
					// F11 toggles a borderless maximized view. From None it returns to Sizable and
					// Normal; otherwise it removes the border and maximizes.
					case Keys.F11:
					{
						if(FormBorderStyle == FormBorderStyle.None)
						{
							FormBorderStyle = FormBorderStyle.Sizable;
							WindowState = FormWindowState.Normal;
						}

						else
						{
							FormBorderStyle = FormBorderStyle.None;
							WindowState = FormWindowState.Maximized;
						}

						break;
					}
				}
			}

			catch{}
			
			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		/// <summary>
		/// Refreshes the dates and size of the file-list row named by the event; events of any
		/// other kind reaching this handler are ignored. The row is found by file name with
		/// lviGetir.
		/// </summary>
		public void FolderWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			try
			{
				if(AppCore.FolderWatcher.EnableRaisingEvents && e.ChangeType == WatcherChangeTypes.Changed)
				{
					ListViewItem lvi = AppCore.lviGetir(AppCore.FileList, e.Name);
					long size = 0;
					string ct = "";
					string wt = "";

					try
					{
						FileInfo fi = new FileInfo(e.FullPath);
						// If FileInfo fails, size stays 0 and both dates stay empty.
						size = fi.Length;
						ct = fi.CreationTime.ToString();
						wt = fi.LastWriteTime.ToString();
					}

					catch{}

					// SubItems 2, 3 and 4 are the creation-date, size and last-write columns;
					// Birim turns the byte count into display text.
					lvi.SubItems[2].Text = ct;
					lvi.SubItems[3].Text = AppCore.Birim(size);
					lvi.SubItems[4].Text = wt;
				}
			}

			catch{}
		}
		
		/// <summary>
		/// Adds a row for a newly created file and sorts the list again with ListeC.
		/// </summary>
		public void FolderWatcher_Created(object sender, FileSystemEventArgs e)
		{
			try
			{
				if(AppCore.FolderWatcher.EnableRaisingEvents)
				{
					AppCore.FileList.Items.Add(AppCore.CreateFileItem(e.Name, e.FullPath));
					AppCore.FileList.Sort();
				}
			}
			
			catch{}
		}

		/// <summary>
		/// Removes the row whose name matches the deleted file.
		/// </summary>
		public void FolderWatcher_Deleted(object sender, FileSystemEventArgs e)
		{
			try
			{
				if(AppCore.FolderWatcher.EnableRaisingEvents)
				{
					ListViewItem lvi = AppCore.lviGetir(AppCore.FileList, e.Name);

					AppCore.FileList.Items.Remove(lvi);
				}
			}

			catch{}
		}

		/// <summary>
		/// Looks up the row by the old name. If a row is found and the new name's extension passes
		/// uzantiBelge, the row keeps its place with path, name, Name and Tag updated; any other
		/// extension removes it. If no row had the old name, a row for the new name is added.
		/// </summary>
		public void FolderWatcher_Renamed(object sender, RenamedEventArgs e)
		{
			try
			{
				if(AppCore.FolderWatcher.EnableRaisingEvents)
				{
					ListViewItem lvi = AppCore.lviGetir(AppCore.FileList, e.OldName);

					if(AppCore.gecerli(lvi))
					{
						string s = AppCore.uzantiBul(e.Name);

						if(AppCore.uzantiBelge(s))
						{
							lvi.SubItems[0].Text = e.FullPath;
							lvi.SubItems[1].Text = e.Name;
							lvi.Name = e.Name;
							lvi.Tag = e.FullPath;
							AppCore.FileList.Sort();
						}

						else
						{
							AppCore.FileList.Items.Remove(lvi);
						}
					}

					else
					{
						AppCore.FileList.Items.Add(AppCore.CreateFileItem(e.Name, e.FullPath));
						AppCore.FileList.Sort();
					}
				}
			}

			catch{}
		}

		/// <summary>
		/// Folder version of FolderWatcher_Changed: only the creation and last-write dates, in
		/// SubItems 1 and 2, are refreshed, and both stay empty if DirectoryInfo fails.
		/// </summary>
		public void SubfolderWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			try
			{
				if(AppCore.SubfolderWatcher.EnableRaisingEvents && e.ChangeType == WatcherChangeTypes.Changed)
				{
					ListViewItem lvi = AppCore.lviGetir(AppCore.FolderList, e.Name);
					string ct = "";
					string wt = "";

					try
					{
						DirectoryInfo di = new DirectoryInfo(e.FullPath);
						ct = di.CreationTime.ToString();
						wt = di.LastWriteTime.ToString();
					}

					catch{}

					lvi.SubItems[1].Text = ct;
					lvi.SubItems[2].Text = wt;
				}
			}
			
			catch{}
		}

		/// <summary>
		/// Adds a row for a new subfolder and sorts the list again.
		/// </summary>
		public void SubfolderWatcher_Created(object sender, FileSystemEventArgs e)
		{
			try
			{
				if(AppCore.SubfolderWatcher.EnableRaisingEvents)
				{
					AppCore.FolderList.Items.Add(AppCore.CreateFolderItem(e.Name, e.FullPath));
					AppCore.FolderList.Sort();
				}
			}
			
			catch{}
		}

		/// <summary>
		/// Removes the row of a deleted subfolder, found by name.
		/// </summary>
		public void SubfolderWatcher_Deleted(object sender, FileSystemEventArgs e)
		{
			try
			{
				if(AppCore.SubfolderWatcher.EnableRaisingEvents)
				{
					ListViewItem lvi = AppCore.lviGetir(AppCore.FolderList, e.Name);

					AppCore.FolderList.Items.Remove(lvi);
				}
			}

			catch{}
		}
		
		/// <summary>
		/// Unlike file renames, a renamed folder keeps its row with no extension check. SubItems 0
		/// gets the bare name, while Tag gets the full path.
		/// </summary>
		public void SubfolderWatcher_Renamed(object sender, RenamedEventArgs e)
		{
			try
			{
				if(AppCore.SubfolderWatcher.EnableRaisingEvents)
				{
					ListViewItem lvi = AppCore.lviGetir(AppCore.FolderList, e.OldName);

					if(AppCore.gecerli(lvi))
					{
						lvi.SubItems[0].Text = e.Name;
						lvi.Name = e.Name;
						lvi.Tag = e.FullPath;
						AppCore.FolderList.Sort();
					}

					else
					{
						AppCore.FolderList.Items.Add(AppCore.CreateFolderItem(e.Name, e.FullPath));
						AppCore.FolderList.Sort();
					}
				}
			}

			catch{}
		}
		
		/// <summary>
		/// Any directory-name event seen by ParentFolderWatcher triggers a check. If the folder on
		/// show, FolderWatcher.Path, no longer exists, for example because it was renamed or
		/// deleted outside the program, the view goes back with klasorAc(geri).
		/// </summary>
		public void ParentFolderWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			try
			{
				if(AppCore.ParentFolderWatcher.EnableRaisingEvents && !Directory.Exists(AppCore.FolderWatcher.Path)) AppCore.klasorAc(AppCore.geri);
			}
			
			catch{}
		}
		
		/// <summary>
		/// Static layout routine called from OnResize and OnLoad. Each assignment has its own try,
		/// so a missing parent or other failure skips only that step. Steps depend on earlier ones:
		/// the status label width uses the tab control width, the type box is placed left of the
		/// already placed search button, and the progress bar follows the status label.
		/// </summary>
		public static void boyutlandir()
		{
			try
			{
				// For a 784x561 client area with a 23-pixel search button and a 23-pixel status
				// label, the tabs sit at (5, 33), 774 wide and 561-23-23-20 = 495 high. The status
				// label then goes to y = 33+495+5 = 533 and ends 5 pixels above the bottom.
				AppCore.MainTabs.Location = new Point(5, AppCore.SearchButton.Height + 10);
			}

			catch{}

			try
			{
				AppCore.MainTabs.Width = AppCore.MainTabs.Parent.ClientSize.Width - 10;
			}

			catch{}

			try
			{
				AppCore.MainTabs.Height = AppCore.MainTabs.Parent.ClientSize.Height - AppCore.SearchButton.Height - AppCore.StatusLabel.Height - 20;
			}

			catch{}

			try
			{
				// The status label and the progress bar share the tabs' width, with the bar on the
				// right.
				AppCore.StatusLabel.Width = AppCore.MainTabs.Width - AppCore.MainProgressBar.Width;
			}

			catch{}

			try
			{
				AppCore.SearchTextBox.Location = new Point(5, 5);
			}

			catch{}

			try
			{
				// The button is right-aligned 5 pixels from the edge, and the type box then sits 5
				// pixels to its left.
				AppCore.SearchButton.Location = new Point(AppCore.SearchButton.Parent.ClientSize.Width - AppCore.SearchButton.Width - 5, 5);
			}

			catch{}

			try
			{
				AppCore.FileTypeBox.Location = new Point(AppCore.SearchButton.Location.X - AppCore.FileTypeBox.Width - 5, 5);
			}

			catch{}

			try
			{
				AppCore.StatusLabel.Location = new Point(5, AppCore.MainTabs.Location.Y + AppCore.MainTabs.Height + 5);
			}

			catch{}

			try
			{
				AppCore.MainProgressBar.Location = new Point(AppCore.StatusLabel.Width + 5, AppCore.StatusLabel.Location.Y);
			}

			catch{}

			try
			{
				// Leaves 5-pixel gaps at both edges and between the three controls. With a
				// 784-pixel client width, a 60-pixel button and a 120-pixel type box, the text box
				// is 784-60-120-20 = 584 wide.
				AppCore.SearchTextBox.Width = AppCore.SearchTextBox.Parent.ClientSize.Width - AppCore.SearchButton.Width - AppCore.FileTypeBox.Width - 20;
			}

			catch{}

			try
			{
				AppCore.DownloadToolStrip.Width = AppCore.DownloadToolStrip.Parent.ClientSize.Width;
			}

			catch{}

			try
			{
				AppCore.LibraryToolStrip.Width = AppCore.LibraryToolStrip.Parent.ClientSize.Width;
			}

			catch{}

			try
			{
				AppCore.SettingsToolStrip.Width = AppCore.SettingsToolStrip.Parent.ClientSize.Width;
			}

			catch{}

			try
			{
				// The tab page hosting each list is widened to the tab control's width before the
				// list width is taken from the page's client area.
				AppCore.DownloadList.Parent.Width = AppCore.DownloadList.Parent.Parent.Width;
			}

			catch{}

			try
			{
				AppCore.LogList.Parent.Width = AppCore.LogList.Parent.Parent.Width;
			}

			catch{}

			try
			{
				AppCore.DownloadList.Width = AppCore.DownloadList.Parent.ClientSize.Width;
			}

			catch{}

			try
			{
				AppCore.LogList.Width = AppCore.LogList.Parent.ClientSize.Width;
			}

			catch{}

			try
			{
				// The two lists split the space below the toolstrip. With a 460-pixel page and a
				// 25-pixel strip, each list is (460-25-15)/2 = 210 high, the first at y = 30 and
				// the second at y = 250, ending at 460. An odd remainder is lost to integer
				// division.
				AppCore.DownloadList.Height = (AppCore.DownloadList.Parent.ClientSize.Height - AppCore.DownloadToolStrip.Height - 15) / 2;
			}

			catch{}

			try
			{
				AppCore.LogList.Height = AppCore.DownloadList.Height;
			}

			catch{}

			try
			{
				AppCore.DownloadList.Location = new Point(0, AppCore.DownloadToolStrip.Height + 5);
			}

			catch{}

			try
			{
				AppCore.LogList.Location = new Point(0, AppCore.DownloadList.Location.Y + AppCore.DownloadList.Height + 10);
			}

			catch{}

			try
			{
				// The library tab repeats the same split, with the folder list above the file
				// list.
				AppCore.FolderList.Parent.Width = AppCore.FolderList.Parent.Parent.Width;
			}

			catch{}

			try
			{
				AppCore.FileList.Parent.Width = AppCore.FileList.Parent.Parent.Width;
			}

			catch{}

			try
			{
				AppCore.FolderList.Width = AppCore.FolderList.Parent.ClientSize.Width;
			}

			catch{}

			try
			{
				AppCore.FileList.Width = AppCore.FileList.Parent.ClientSize.Width;
			}

			catch{}

			try
			{
				AppCore.FolderList.Height = (AppCore.FolderList.Parent.ClientSize.Height - AppCore.LibraryToolStrip.Height - 15) / 2;
			}

			catch{}

			try
			{
				AppCore.FileList.Height = AppCore.FolderList.Height;
			}

			catch{}

			try
			{
				AppCore.FolderList.Location = new Point(0, AppCore.LibraryToolStrip.Height + 5);
			}

			catch{}

			try
			{
				AppCore.FileList.Location = new Point(0, AppCore.FolderList.Location.Y + AppCore.FolderList.Height + 10);
			}

			catch{}
		}

		/// <summary>
		/// Each nested option class ties one setting key, held in ayar, to its editor. It stays
		/// alive through the event handler that OnLoad attaches to that editor.
		/// </summary>
		private sealed class LanguageOption
		{
			public string ayar;
			public ComboBox Editor;

			/// <summary>
			/// Writes the selected index and applies the setting at once.
			/// </summary>
			public void SaveLanguage(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
				Ayar.ApplySetting(ayar);
			}
		}

		private sealed class LibraryFolderOption
		{
			public string ayar;
			public Button Editor;

			/// <summary>
			/// Keeps the tooltip in step with the button text, which holds the library folder path.
			/// </summary>
			public void ShowLibraryTooltip(object sender, EventArgs e)
			{
				AppCore.LibraryFolderToolTip.SetToolTip(Editor, Editor.Text);
			}

			/// <summary>
			/// Writes the folder chosen through girisKlasor, which starts from the button's current
			/// text. The setting is then applied unless the button text and the newly stored value
			/// resolve to the same full path. When either path cannot be resolved, GetFullPath
			/// throws and the setting is applied anyway.
			/// </summary>
			public void SaveLibraryFolder(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, AppCore.girisKlasor("Lütfen geçerli bir kütüphane klasörü seçin", Editor.Text, false));
				bool b = true;

				try
				{
					if(Path.GetFullPath(Editor.Text) == Path.GetFullPath(Ayar.okuString(ayar))) b = false;
				}

				catch
				{
					b = true;
				}

				if(b) Ayar.ApplySetting(ayar);
			}
		}

		private sealed class ToolbarLabelsOption
		{
			public string ayar;
			public ComboBox Editor;

			/// <summary>
			/// ToolbarLabels, MinimizeToTray, NewVersionCheck, DefaultFileType and HighPriority
			/// write and then apply, like the language option; the options that do not call
			/// ApplySetting only write the value.
			/// </summary>
			public void SaveToolbarLabels(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
				Ayar.ApplySetting(ayar);
			}
		}

		private sealed class MinimizeToTrayOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveMinimizeToTray(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
				Ayar.ApplySetting(ayar);
			}
		}

		private sealed class NewVersionCheckOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveNewVersionCheck(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
				Ayar.ApplySetting(ayar);
			}
		}

		private sealed class DefaultFileTypeOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveDefaultFileType(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
				Ayar.ApplySetting(ayar);
			}
		}

		private sealed class ResultCountOption
		{
			public string ayar;
			public NumericUpDown Editor;

			/// <summary>
			/// The editor's decimal value is converted to int before it is written.
			/// </summary>
			public void SaveResultCount(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class InfoFetchOption
		{
			public string ayar;
			public ComboBox Editor;

			/// <summary>
			/// Writes the index without applying it.
			/// </summary>
			public void SaveInfoFetch(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class MoveFilteredOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveMoveFiltered(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class SkipSelectedOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveSkipSelected(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class SkipCompletedOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveSkipCompleted(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class ConcurrentDownloadOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveConcurrentCount(object sender, EventArgs e)
			{
				// After writing, yenidenBaslat is called; no other option here does so.
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
				AppCore.yenidenBaslat();
			}
		}

		private sealed class PartCountOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SavePartCount(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class CategoryFolderOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveCategoryFolder(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class KeepSearchTabOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveKeepSearchTab(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class ViewerOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveViewer(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class AdvancedPreviewOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveAdvancedPreview(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class TabWarningOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveTabWarning(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class BlockWarningsOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveBlockWarnings(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class GoToTabOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveGoToTab(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class FileNameSourceOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveFileNameSource(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class ExtensionOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveExtension(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class HighPriorityOption
		{
			public string ayar;
			public ComboBox Editor;

			public void SaveHighPriority(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
				Ayar.ApplySetting(ayar);
			}
		}

		private sealed class ThreadPriorityOption
		{
			public string ayar;
			public ComboBox Editor;

			/// <summary>
			/// Writes the index only, unlike the process priority option, which also applies it.
			/// </summary>
			public void SaveThreadPriority(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Editor.SelectedIndex);
			}
		}

		private sealed class BufferSizeOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveBufferSize(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class FileNameTimeoutOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveFileNameTimeout(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class SingleSearchTimeoutOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveSingleSearchTimeout(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class FullSearchTimeoutOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveFullSearchTimeout(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class SingleInfoTimeoutOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveSingleInfoTimeout(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class FullInfoTimeoutOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveFullInfoTimeout(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class SizeTimeoutOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveSizeTimeout(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class ServerTimeoutOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveServerTimeout(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class UnknownDownloadTimeoutOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveUnknownDownloadTimeout(object sender, EventArgs e)
			{
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}

		private sealed class DownloadKbTimeoutOption
		{
			public string ayar;
			public NumericUpDown Editor;

			public void SaveDownloadKbTimeout(object sender, EventArgs e)
			{
				// Writes the timeout as an int, like the other timeout options.
				Ayar.WriteSetting(ayar, Convert.ToInt32(Editor.Value));
			}
		}
	}
}
