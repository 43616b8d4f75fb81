/*
 * Keeps a done/total count pair and turns it into a 0–100 percentage. The percentage goes either
 * to a progress bar and the taskbar indicator, or to a tool-strip bar and a tab's animation
 * thread. Each display method calls ComputePercent once, and that call clears the counters when
 * the job is complete.
 */
using System;
using System.Windows.Forms;

namespace melsario
{
    public class Adet
    {
        public long done, total;
        /// <summary>
        /// Tab whose icon animation starts at 0% and stops at 100%; null means no tab is tied to
        /// this counter.
        /// </summary>
        public Sekme tabItem;

        public Adet()
        {
            done = 0; total = 0;
            tabItem = null;
        }

        public Adet(long _I)
        {
            done = 0; total = _I;
            tabItem = null;
        }

        public void yuzdeGoster(ProgressBar _progressBar)
        {
            if (AppCore.gecerli(_progressBar))
            {
                int _Yuzde = ComputePercent();
                // The bar only moves forward, except that a full bar accepts any value, so a
                // finished bar can restart from a lower percentage on the next run.
                if (_Yuzde > _progressBar.Value || _progressBar.Value == 100)
                {
                    _progressBar.Value = _Yuzde;
                    TaskbarProgress.yuzdeAyarla(_Yuzde);
                    if (_Yuzde == 100)
                        TaskbarProgress.durumAyarla(TaskbarProgress.TaskbarStates.NoProgress);
                    else
                        TaskbarProgress.durumAyarla(TaskbarProgress.TaskbarStates.Normal);
                }
            }
        }

        public void yuzdeGoster(ToolStripProgressBar _progressBar)
        {
            if (AppCore.gecerli(_progressBar))
            {
                int _Yuzde = ComputePercent();
                if (_Yuzde > _progressBar.Value || _progressBar.Value == 100)
                    _progressBar.Value = _Yuzde;
                if (AppCore.gecerli(tabItem))
                {
                    if (_Yuzde == 0 && tabItem.animasyon == null)
                    {
                        tabItem.animasyon = AppCore.animasyonThread(tabItem);
                        try { tabItem.animasyon.Start(); }
                        catch { }
                    }
                    else if (_Yuzde == 100 && tabItem.animasyon != null)
                    {
                        // Restores the tab's static image before the animation thread is stopped.
                        tabItem.ImageKey = tabItem.Resim;
                        try { tabItem.animasyon.Interrupt(); }
                        catch { }
                        try { tabItem.animasyon.Abort(); }
                        catch { }
                        tabItem.animasyon = null;
                    }
                }
            }
        }

        public int ComputePercent()
        {
            // Equal counts, including the 0/0 of a new instance, count as finished: the counters
            // are cleared and 100 is returned.
            if (total == done)
            {
                total = 0; done = 0;
                return 100;
            }
            else if (total == 0)
                return 0;
            // Math.Round uses banker's rounding: 1 of 8 gives 12.5, rounded to 12, while 3 of 8
            // gives 37.5, rounded to 38.
            int _Yuzde = (int)Math.Round((100 * done) / (double)total);
            if (_Yuzde < 0)
                return 0;
            else if (_Yuzde > 100)
                return 100;
            else
                return _Yuzde;
        }
    }
}
