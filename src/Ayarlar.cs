/*
 * Builds a three-column settings grid. Each Ekle call appends one row and returns the editor
 * control placed in it: an optional bold section heading, then the translated title, then an
 * editor whose kind depends on the options argument. The wheel handler keeps mouse-wheel turns
 * from changing dropdown and numeric values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace melsario
{
    public class Ayarlar : TableLayoutPanel
    {
        public Ayarlar()
        {
            AutoScroll = true;
            ColumnCount = 3;
            // Widths of 24, 38 and 38 percent fill the whole width.
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 24F));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 38F));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 38F));
        }

        public Control Ekle(string _Baslik, Object[] _Secenekler, string _Bolum = null)
        {
            try
            {
                // The new row index is taken before RowCount grows, and the row stays reserved
                // even if building it later fails.
                int _Satir = RowCount;
                RowCount += 1;
                if (_Bolum != null)
                {
                    Label _Bolumlbl = new Label();
                    _Bolumlbl.Text = StringTranslator.Translate(_Bolum);
                    _Bolumlbl.TextAlign = ContentAlignment.MiddleLeft;
                    _Bolumlbl.Font = new Font(_Bolumlbl.Font, FontStyle.Bold);
                    _Bolumlbl.Dock = DockStyle.Fill;
                    Controls.Add(_Bolumlbl, 0, _Satir);
                }
                Label _Baslik2 = new Label();
                _Baslik2.Text = StringTranslator.Translate(_Baslik);
                _Baslik2.TextAlign = ContentAlignment.MiddleLeft;
                _Baslik2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                Controls.Add(_Baslik2, 1, _Satir);
                // Null options means the row edits the library folder, using the shared AppCore
                // button instead of a new control.
                if (_Secenekler == null)
                {
                    AppCore.LibraryFolderButton.Cursor = Cursors.Hand;
                    AppCore.LibraryFolderButton.Dock = DockStyle.Fill;
                    AppCore.LibraryFolderButton.MouseEnter += (sender, e) => { AppCore.LibraryFolderButton.BackColor = AppCore.renk3; };
                    AppCore.LibraryFolderButton.MouseLeave += (sender, e) => { AppCore.LibraryFolderButton.BackColor = AppCore.renk1; };
                    AppCore.ayarla(AppCore.LibraryFolderButton);
                    Controls.Add(AppCore.LibraryFolderButton, 2, _Satir);
                    return AppCore.LibraryFolderButton;
                }
                else if (_Secenekler.GetType().ToString().Contains("String"))
                {
                    ComboBox _cb = new ComboBox();
                    _cb.Items.Clear();
                    for (int s = 0; s < _Secenekler.Length; s++)
                        _cb.Items.Add(StringTranslator.Translate(_Secenekler[s].ToString()));
                    // Selects the first option so the dropdown is never blank; an empty array
                    // throws here and the method returns null.
                    _cb.SelectedIndex = 0;
                    _cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    _cb.MouseWheel += cb_nud_MouseWheel;
                    _cb.Dock = DockStyle.Fill;
                    AppCore.ayarla(_cb);
                    Controls.Add(_cb, 2, _Satir);
                    return _cb;
                }
                else if (_Secenekler.Length == 2)
                {
                    _Baslik2.Text += " (" + _Secenekler[0] + " - " + _Secenekler[1] + ")";
                    NumericUpDown numeric = new NumericUpDown();
                    numeric.Minimum = new Decimal(Convert.ToInt32(_Secenekler[0]));
                    numeric.Maximum = new Decimal(Convert.ToInt32(_Secenekler[1]));
                    numeric.Dock = DockStyle.Fill;
                    numeric.GotFocus += (sender, e) => { numeric.BackColor = AppCore.renk3; };
                    numeric.LostFocus += (sender, e) => { numeric.BackColor = AppCore.renk1; };
                    numeric.MouseWheel += cb_nud_MouseWheel;
                    AppCore.ayarla(numeric);
                    Controls.Add(numeric, 2, _Satir);
                    return numeric;
                }
                // Arrays of other lengths add only the labels and return null.
                return null;
            }
            catch
            { return null; }
        }

        private void cb_nud_MouseWheel(object sender, MouseEventArgs e)
        {
            // Marking the wheel event handled stops the control acting on it; if the arguments are
            // not HandledMouseEventArgs, the failed cast is ignored.
            try {((HandledMouseEventArgs)e).Handled = true; }
            catch { }
        }
    }
}
