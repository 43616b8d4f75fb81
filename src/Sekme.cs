/*
 * Runs a tab page that owns a content control and a tool strip, keeps them sized and shown along
 * with itself, and stops its own work when it is disposed. The constructor hooks text, visibility,
 * paint and resize events, and boyutlandir lays the content out below the tool strip on the first
 * paint and on each resize. Dispose passes the stopping of the animation thread, and of the
 * AppCore.JobList jobs whose sekmeHash equals this page's hash code, to a background thread. It
 * then disposes the tool strip items and child controls before the base disposal runs.
 */
#region

using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
#endregion

namespace melsario
{
    public class Sekme : TabPage
    {
        /// <summary>
        /// Created in the constructor, with its tabItem pointing back to this page.
        /// </summary>
        public Adet adet = null;
        public string aranan;
        //tanimlamalar
        public string Resim;
        public Thread animasyon = null;
        public Control Content = null;
        public ToolStrip ToolStrip = null;
        public ToolStripProgressBar ProgressBar = null;
        /// <summary>
        /// Holds GetHashCode() from construction; Dispose picks out the jobs to cancel by comparing
        /// their sekmeHash with this page's hash code.
        /// </summary>
        public int hash;
        /// <summary>
        /// The first Paint clears this, so the paint-time layout runs only once; later layouts come
        /// from Resize.
        /// </summary>
        public bool NeedsFirstPaint = true;
        
        //ctor
        public Sekme()
        {
            AppCore.ayarla(this);

            adet = new Adet();
            adet.tabItem = this;

            ProgressBar = new ToolStripProgressBar();
            ProgressBar.Dock = DockStyle.Left;

            Name = "";
            Resim = "";
            hash = GetHashCode();
            animasyon = null;

            //sekme basligini tooltip de kullan
            TextChanged += delegate
            {
                ToolTipText = Text;
            };

            //durum degisince etiketi de gorunur yap
            VisibleChanged += delegate
            {
                // The tool strip and content follow the page's visibility, and focus moves to the
                // content only when it becomes visible.
                if (ToolStrip != null) ToolStrip.Visible = Visible;
                if (Content != null)
                {
                    Content.Visible = Visible;
                    if (Content.Visible) Content.Focus();
                }
            };

            //ilk acilisi tespit et ve boyutlandir
            Paint += delegate
            {
                if (NeedsFirstPaint)
                {
                    boyutlandir();
                    NeedsFirstPaint = false;
                }
            };

            //boyutlandir
            Resize += delegate { boyutlandir(); };
        }

        public void boyutlandir()
        {
            // Each step has its own try, so a null parent, grandparent or tool strip skips only
            // that step. With a parent 400 high and a tool strip 25 high, the content becomes 370
            // high and sits at (0, 30), leaving a 5-pixel gap under the strip.
            if (AppCore.gecerli(Content))
            {
                try { Content.Parent.Width = Content.Parent.Parent.Width; }
                catch { }
                try { Content.Width = Content.Parent.ClientSize.Width; }
                catch { }
                try { Content.Height = Content.Parent.Height - ToolStrip.Height - 5; }
                catch { }
                try { Content.Location = new Point(0, ToolStrip.Height + 5); }
                catch { }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Belge detaylari sayfasi kapatilirken 
            // Altta hala devam eden animasyon thread'i askida kalmasin diye onu da sonlandiriyoruz

            try
            {
                Name = "0";
                int hash = GetHashCode();

                // The jobs are cancelled on a separate thread so closing the tab does not wait for
                // them; the controls stay on this thread, the one that made them.
                Thread t = new Thread(delegate()
                {
                    if (animasyon != null)
                    {
                        // Interrupt and Abort each have their own try, so a failure of one still
                        // lets the other run.
                        try { animasyon.Interrupt(); }
                        catch { }
                        try { animasyon.Abort(); }
                        catch { }
                        animasyon = null;
                    }

                    try
                    {
                        // The matching jobs are gathered first and removed afterwards, so JobList
                        // does not change while the index loop walks it.
                        Stack<Islem> st = new Stack<Islem>();
                        for (int i = 0; i < AppCore.JobList.Count; i++)
                        {
                            Islem p = AppCore.JobList[i];
                            if (AppCore.gecerli(p) && p.sekmeHash == hash)
                            {
                                st.Push(p);
                            }
                        }

                        while (st.Count > 0)
                        {
                            Islem p = st.Pop();
                            if (AppCore.gecerli(p))
                            {
                                // Any exception from Remove is swallowed, so the jobs left on the
                                // stack are still cancelled and removed.
                                p.Iptal(false);
                                try { AppCore.JobList.Remove(p); }
                                catch { }
                                p = null;
                            }
                        }
                        st = null;
                    }
                    catch { }
                });
                AppCore.ayarla(t);
                t.Start();

                // Toolstripi de disposelayalim
                // Disposing an item or control takes it out of its collection, so both are
                // disposed from the last one back.
                if (ToolStrip != null)
                {
                    for (int i = ToolStrip.Items.Count - 1; i >= 0; i--)
                    {
                        try { ToolStrip.Items[i].Dispose(); }
                        catch { }
                    }
                    try { ToolStrip.Items.Clear(); }
                    catch { }
                }


                // Tum kontrolleri de disposelayalim
                for (int i = Controls.Count - 1; i >= 0; i--)
                {
                    try { Controls[i].Dispose(); }
                    catch { }
                }
                // Clear runs after the backward loop to empty whatever the disposals left in the
                // collection.
                try { Controls.Clear(); }
                catch { }
            }
            catch { }

            //disposelamaya devam
            base.Dispose(disposing);
        }
    }
}
