/*
 * A details-view list that keeps each item's check box and selection in step, so checking an item
 * selects it and selecting it checks it. A right-click menu shows the item under the cursor, and
 * the columns are split evenly whenever the list is resized or moved to a new parent. Mouse button
 * messages are handled in WndProc so that a click adds to the selection instead of replacing it.
 * The Liste(bool) form has no menu, key or mouse handlers, and any selection in it is undone at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace melsario
{
    public class Liste : ListView
    {
        /// <summary>
        /// Its first entry is always ContextLabel, followed by a separator. It stays null in the
        /// Liste(bool) form.
        /// </summary>
        public ContextMenuStrip cms;
        /// <summary>
        /// The item that sagGetir last found under the cursor. It is null when the cursor was over
        /// empty space.
        /// </summary>
        public ListViewItem sag;
        /// <summary>
        /// Holds the selected items for one mouse message in WndProc and is emptied before that
        /// message ends.
        /// </summary>
        public Stack<ListViewItem> st = new Stack<ListViewItem>();
        /// <summary>
        /// The tab page that a double-clicked item is previewed in.
        /// </summary>
        public TabPage tpOnce;
        public ToolStripLabel ContextLabel;
        public bool bas = true;
        /// <summary>
        /// The column width that boyutlandir last applied. Starting at 0, the first nonzero width
        /// is always applied.
        /// </summary>
        public int boyut = 0;
        public string aranan;

        public Liste()
        {
            Ayarla();

            cms = new ContextMenuStrip();
            ContextLabel = new ToolStripLabel("a");
            cms.Items.Add(ContextLabel);
            cms.Items.Add(new ToolStripSeparator());
            // Each added entry resizes the menu so that it fits the new entry.
            cms.ItemAdded += (sender, e) =>
            {
                boyutlandirSag();
            };
            cms.ImageList = AppCore.resimler;
            cms.AutoClose = true;
            cms.ItemClicked += (sender, e) =>
            {
                cms.Hide();
            };

            aranan = null;
            sag = null;
            CausesValidation = false;
            CheckBoxes = true;
            FullRowSelect = false;
            tpOnce = null;
            SmallImageList = AppCore.resimler;

            // lv_ItemChecked and lv_ItemSelectionChanged feed each other. Each of them sets a
            // value only when it differs, so the pair settles after one round.
            ItemChecked += lv_ItemChecked;
            ItemSelectionChanged += lv_ItemSelectionChanged;
            MouseClick += lv_MouseClick;
            MouseDoubleClick += lv_MouseDoubleClick;
            KeyDown += lv_KeyDown;
        }

        public Liste(bool b)
        {
            Ayarla();

            // The argument only selects this constructor. No check, mouse or key handlers are
            // attached here.
            ItemSelectionChanged += lv_ItemSelectionBlocked;
        }

        private void Ayarla()
        {
            AppCore.ayarla(this);
            GridLines = true;
            View = View.Details;
            ShowItemToolTips = true;

            // Re-splitting the columns on these events keeps them filling the client width.
            ParentChanged += (sender, e) =>
            {
                boyutlandir();
            };
            Resize += (sender, e) =>
            {
                boyutlandir();
            };

            MouseEnter += (sender, e) =>
            {
                BackColor = AppCore.renk3;
            };
            MouseLeave += (sender, e) =>
            {
                BackColor = AppCore.renk1;
            };
        }

        /// <summary>
        /// AutoSize is set to false and then back to true so that the second assignment is a real
        /// change, and the strip measures itself again for the new label.
        /// </summary>
        private void boyutlandirSag()
        {
            cms.AutoSize = false;
            cms.AutoSize = true;
        }

        /// <summary>
        /// On an empty list the index is -1, and the catch leaves the view as it is.
        /// </summary>
        public void asagiKaydir()
        {
            try
            {
                Items[Items.Count - 1].EnsureVisible();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Converts the cursor's screen position to client coordinates and stores the hit item in
        /// sag. It returns null when no item is under the cursor or when the lookup throws.
        /// </summary>
        public ListViewItem sagGetir()
        {
            try
            {
                Point p = PointToClient(Cursor.Position);
                return sag = GetItemAt(p.X, p.Y);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Checking an item selects it and unchecking deselects it. lv_ItemSelectionChanged
        /// mirrors this, so each guard avoids setting an unchanged value.
        /// </summary>
        public void lv_ItemChecked(Object sender, ItemCheckedEventArgs e)
        {
            if (e.Item != null && e.Item.Checked)
            {
                if (!e.Item.Selected) e.Item.Selected = true;
            }
            else
            {
                if (e.Item.Selected) e.Item.Selected = false;
            }
        }

        /// <summary>
        /// When a row is clicked, its selection checks it, and lv_ItemChecked then finds it already
        /// selected and stops there.
        /// </summary>
        public void lv_ItemSelectionChanged(Object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected && e.Item != null)
            {
                if (!e.Item.Checked) e.Item.Checked = true;
            }
            else
            {
                if (e.Item.Checked) e.Item.Checked = false;
            }
        }

        /// <summary>
        /// Every item that becomes selected is deselected right away, so this list never keeps a
        /// selection.
        /// </summary>
        public void lv_ItemSelectionBlocked(Object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected && e.Item != null)
            {
                e.Item.Selected = false;
            }
        }

        /// <summary>
        /// Ctrl+A in either library list checks items in both lists. Delete goes to the library
        /// tasks for those two lists and to the per-list tasks for any other list. Backspace, F2
        /// and F5 act only in the library lists.
        /// </summary>
        public void lv_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                if (this == AppCore.FolderList || this == AppCore.FileList)
                {
                    AppCore.FolderList.tumunuSec();
                    AppCore.FileList.tumunuSec();
                }
                else
                {
                    tumunuSec();
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (this == AppCore.FolderList || this == AppCore.FileList)
                {
                    AppCore.kutuphaneGorevleri(AppCore.gorev.Delete);
                }
                else
                {
                    AppCore.gorevler(this, AppCore.gorev.Delete);
                }
            }
            else if (this == AppCore.FolderList || this == AppCore.FileList)
            {
                if (e.KeyCode == Keys.Back)
                {
                    AppCore.klasorAc(AppCore.geri);
                }
                else if (e.KeyCode == Keys.F2)
                {
                    AppCore.kutuphaneGorevleri(AppCore.gorev.adlandir);
                }
                else if (e.KeyCode == Keys.F5)
                {
                    AppCore.klasorAc(AppCore.FolderWatcher.Path);
                }
            }
        }

        /// <summary>
        /// The menu opens only for a right click inside the focused item's bounds. With no focused
        /// item the access throws and the click is ignored. The label then takes the text and image
        /// of the item under the cursor.
        /// </summary>
        private void lv_MouseClick(Object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right && AppCore.gecerli(cms) && cms.Items.Count > 0)
                {
                    if (FocusedItem.Bounds.Contains(e.Location))
                    {
                        ContextLabel.Text = sagGetir().Text;
                        ContextLabel.ImageKey = sag.ImageKey;
                        boyutlandirSag();
                        cms.Show(Cursor.Position);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A double click on the check box is ignored. Anywhere else it previews the item under the
        /// cursor in tpOnce.
        /// </summary>
        public void lv_MouseDoubleClick(Object sender, MouseEventArgs e)
        {
            try
            {
                if (HitTest(new Point(e.Location.X, e.Location.Y)).Location != ListViewHitTestLocations.StateImage)
                {
                    ListViewItem lvi = sagGetir();
                    if (AppCore.gecerli(lvi)) AppCore.onizleme(tpOnce, lvi);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// With FSecme on, items coloured renkG are skipped, and with DTamamSecme on, items
        /// coloured renkY are skipped. For example, with both settings on, only items in neither
        /// colour get checked. Each check then selects its item through lv_ItemChecked.
        /// </summary>
        public void tumunuSec()
        {
            if (AppCore.gecerli(this))
            {
                foreach (ListViewItem lvi in Items)
                {
                    if (!Ayar.okuBool("FSecme") || lvi.ForeColor != AppCore.renkG)
                    {
                        if (!Ayar.okuBool("DTamamSecme") || lvi.ForeColor != AppCore.renkY)
                        {
                            lvi.Checked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits the client width equally among the columns. For example, a width of 600 with 3
        /// columns gives 200 each. Widening to 601 still gives 200, so nothing is redone. With no
        /// columns the division throws and the catch leaves everything unchanged.
        /// </summary>
        public void boyutlandir()
        {
            try
            {
                if (AppCore.gecerli(this))
                {
                    int i = ClientSize.Width / Columns.Count;
                    if (boyut != i && Columns.Count > 0)
                    {
                        boyut = i;
                        for (int x = 0; x < Columns.Count; x++)
                        {
                            Columns[x].AutoResize(ColumnHeaderAutoResizeStyle.None);
                            Columns[x].Width = boyut;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        protected override void WndProc(ref Message msg)
        {
            try
            {
                // This range covers the Win32 left, right and middle button down, up and
                // double-click messages.
                if (msg.Msg >= 0x201 && msg.Msg <= 0x209)
                {
                    try
                    {
                        // The low 16 bits of LParam hold x and the higher bits hold y. A left
                        // press on a check box toggles the item under the cursor and returns
                        // without default handling, so the selection is not replaced.
                        if (msg.Msg == 0x201 && HitTest(new Point(msg.LParam.ToInt32() & 0xFFFF, msg.LParam.ToInt32() >> 16)).Location == ListViewHitTestLocations.StateImage)
                        {
                            try
                            {
                                if (AppCore.gecerli(sagGetir())) sag.Checked = !sag.Checked;
                            }
                            catch
                            {
                            }
                            return;
                        }
                    }
                    catch
                    {
                    }

                    // The selection is saved before default handling and restored afterwards. The
                    // result is that a click adds its item to the selected set instead of clearing
                    // the others.
                    foreach (ListViewItem lvi in SelectedItems)
                    {
                        st.Push(lvi);
                    }
                    base.WndProc(ref msg);

                    while (st.Count > 0)
                    {
                        try
                        {
                            ListViewItem lvi = st.Pop();
                            if (!lvi.Selected) lvi.Selected = true;
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    base.WndProc(ref msg);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// In the Liste(bool) form cms is null. The catch lets base.Dispose still run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                cms.Dispose();
                ContextLabel.Dispose();
            }
            catch
            {
            }
            base.Dispose(disposing);
        }
    }
}
