using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

namespace melsario
{
    /// <summary>
    /// A queued task. It is registered in AppCore.JobList at construction and removed once a
    /// non-repeatable run finishes.
    /// </summary>
    public class Islem : BackgroundWorker
    {
        public Adet adet;
        public string konum, SourceName, DestinationName;
        public int hash, sekmeHash, Timeout, tekrar, sira = -1;
        public ListViewItem lvi, lvi2;
        public bool beklemede, bitirilmedi, baslatildi, duraklatildi, indirme, tekrarlanabilir, IsDisposed, tamam, tamamsaTekrarlama;
        public Sekme sekme;
        public Thread bwThread;
        public List<Islem> altIslemler = new List<Islem>();


        public Islem(string str, string str2, int t, Sekme s)
        {
            Ayarla(str, str2, t, s, null, null);
        }

        public Islem(string str, string str2, int t, Sekme s, ListViewItem l, ListViewItem l2)
        {
            Ayarla(str, str2, t, s, l, l2);
        }

        private void Ayarla(string str, string str2, int t, Sekme s, ListViewItem l, ListViewItem l2)
        {
            beklemede = false;
            IsDisposed = false;
            bwThread = null;
            konum = null;
            sekme = s;
            // The hash is written into the list items' Name, which ties the rows back to this task
            // and is the key ListeC sorts on.
            hash = GetHashCode();
            lvi = l;
            if (AppCore.gecerli(lvi))
            {
                lvi.Name = "" + hash;
            }
            lvi2 = l2;
            if (AppCore.gecerli(lvi2))
            {
                lvi2.Name = "" + hash;
            }
            indirme = false;
            baslatildi = false;
            duraklatildi = false;
            bitirilmedi = true;
            tekrar = 0;
            // tamam starts true and only Bitir(Exception) clears it. A run counts as successful
            // unless an error path intervenes.
            tamam = true;
            SourceName = str;
            DestinationName = str2;
            Timeout = t;

            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;

            // Normal worker completion goes through Bitir, so counters and logging run once
            // whether the task ends by completion, cancel or timeout.
            RunWorkerCompleted += (sender, e) =>
            {
                Bitir();
            };

            Disposed += (sender, e) =>
            {
                IsDisposed = true;
            };

            AppCore.JobList.Add(this);
        }

        public void Basla()
        {
            int DMiktar = Ayar.ReadInt("DMiktar");
            // Downloads whose queue position is at or past the limit wait instead of starting.
            // Example: with DMiktar 3, positions 0 to 2 start and position 3 waits. A limit of 0
            // or less means no limit. A start while already waiting is left to the waiting thread.
            if (indirme && DMiktar > 0 && sira >= DMiktar)
            {
                if (beklemede) return;
                beklemede = true;
                AppCore.WriteLogWithItems(SourceName, DestinationName, "Beklemede", lvi, lvi2);

                Thread th = new Thread(() =>
                {
                    // Polls once a second until the queue position drops below the limit, then
                    // retries the whole start logic.
                    while (sira >= DMiktar)
                    {
                        Thread.Sleep(1000);
                    }
                    Basla();
                });
                AppCore.ayarla(th);
                th.Start();
            }
            else if (!tekrarlanabilir && tekrar > 0 && (!bitirilmedi || tamam))
            {
                AppCore.WriteErrorLogWithItems(SourceName, DestinationName, AppCore.CreateError("İşlem zaten tamamlandığı için başlatılamadı"), lvi, lvi2);
            }
            else if (IsBusy && !duraklatildi)
            {
                // A restart while the worker is still busy is retried once it is free, because
                // RunWorkerAsync would throw.
                Thread th = new Thread(() =>
                {
                    while (IsBusy)
                    {
                        Thread.Sleep(1000);
                    }
                    Basla();
                });
                AppCore.ayarla(th);
                th.Start();
            }
            else
            {
                // On a repeat run the finish flags are reset so Bitir acts again.
                if (tekrar > 0)
                {
                    bitirilmedi = true;
                    tamam = true;
                }
                tekrar++;

                if (AppCore.gecerli(sekme))
                {
                    sekmeHash = sekme.hash;
                    if (sekme.adet != null)
                    {
                        adet = sekme.adet;
                    }
                }
                // Every start adds to the total and every Bitir adds to the done count. The
                // progress percentage relies on these staying paired.
                if (adet != null) adet.total++;
                AppCore.adetTum.total++;
                YuzdeGoster();

                // Starting a paused task only clears the pause and restores the colour. The worker
                // is not started again.
                if (duraklatildi)
                {
                    // It was counted, and its run numbered, when it first started.
                    if (adet != null) adet.total--;
                    AppCore.adetTum.total--;
                    tekrar--;
                    duraklatildi = false;
                    if (AppCore.gecerli(lvi)) lvi.ForeColor = AppCore.renk2;
                    if (AppCore.gecerli(lvi2)) lvi2.ForeColor = AppCore.renk2;
                }
                else if (AppCore.gecerli(sekme) && sekme.Name == "0")
                {
                    // The task of a closing tab is cancelled instead of started. It counts as
                    // started, so that Iptal finishes it and matches the total counted above.
                    baslatildi = true;
                    Iptal(false);
                }
                else
                {
                    try
                    {
                        RunWorkerAsync();
                        AppCore.WriteLogWithItems(SourceName, DestinationName, "Başlatıldı", lvi, lvi2);
                        baslatildi = true;
                    }
                    catch
                    {
                        AppCore.WriteErrorLogWithItems(SourceName, DestinationName, AppCore.CreateError("İşlem başlatılamadı"), lvi, lvi2);
                        baslatildi = false;
                    }

                    // The watchdog waits 3 seconds longer than Timeout. Example: Timeout 5000 ends
                    // the task after 8000 ms if it has not finished. Zero or less disables it.
                    // It ends only the run it was started for, not a later run of the task.
                    if (Timeout > 0)
                    {
                        int calisma = tekrar;
                        Action<string> a = (_) =>
                        {
                            Thread.Sleep(Timeout + 3000);
                            if (bitirilmedi && tekrar == calisma)
                            {
                                Bitir(AppCore.CreateError("İşlem zaman aşımına uğradı"));
                            }
                        };
                        // BeginInvoke on the delegate runs the watchdog on a thread pool thread,
                        // so the caller is not blocked.
                        a.BeginInvoke(null, null, null);
                    }
                }
            }
        }

        public void Bitir()
        {
            // The flag makes Bitir run its work only once per run, even when completion, timeout
            // and cancel race: it is tested and cleared under a lock, so only one of them passes.
            bool ilk;
            lock (this)
            {
                ilk = bitirilmedi;
                bitirilmedi = false;
            }
            if (ilk)
            {

                // The worker thread is aborted so a blocked download stops at once; OnDoWork turns
                // it into a cancel. It is not also interrupted: the worker is a pool thread, and
                // Mono fails on the pair or leaves the interrupt to a later task of that thread. A
                // task failing on its own worker thread is not aborted, or the rest of Bitir would
                // never run.
                if (bwThread != null && IsBusy && bwThread != Thread.CurrentThread)
                {
                    try
                    {
                        bwThread.Abort();
                    }
                    catch
                    {
                    }
                    bwThread = null;
                    AppCore.temizle();
                }

                CancelAsync();
                // Subtasks are finished together with their parent.
                for (int i = 0; i < altIslemler.Count; i++)
                {
                    altIslemler[i].Bitir();
                }

                if (adet != null) adet.done++;
                AppCore.adetTum.done++;
                YuzdeGoster();

                // Repeatable tasks stay in JobList and undisposed so they can be started again.
                if (!tekrarlanabilir)
                {
                    try
                    {
                        AppCore.JobList.Remove(this);
                        Dispose();
                    }
                    catch
                    {
                    }
                }

                if (tamam)
                {
                    AppCore.WriteLogWithItems(SourceName, DestinationName, "", lvi, lvi2);

                    if (konum != null)
                    {
                        if (AppCore.gecerli(lvi)) lvi.Tag = konum;
                        if (AppCore.gecerli(lvi2)) lvi2.Tag = konum;
                    }
                    // Once a run succeeds, a task marked this way stops being repeatable.
                    if (tamamsaTekrarlama)
                    {
                        tekrarlanabilir = false;
                    }
                }

                if (indirme)
                {
                    AppCore.indirmelerSil(this);
                }
            }
        }

        /// <summary>
        /// tamam is cleared before Bitir so the success log and Tag update are skipped. The error
        /// is logged after the task has been finished.
        /// </summary>
        public void Bitir(Exception ex)
        {
            CancelAsync();
            tamam = false;
            Bitir();
            AppCore.WriteErrorLogWithItems(SourceName, DestinationName, ex, lvi, lvi2);
        }

        public void Duraklat()
        {
            if (!baslatildi)
            {
                AppCore.WriteErrorLogWithItems(SourceName, DestinationName, AppCore.CreateError("İşlem başlatılmadığı için duraklatılamadı"), lvi, lvi2);
            }
            else if (tamam && !bitirilmedi)
            {
                AppCore.WriteErrorLogWithItems(SourceName, DestinationName, AppCore.CreateError("İşlem zaten tamamlandığı için duraklatılamadı"), lvi, lvi2);
            }
            else
            {
                // Pausing only sets the flag and logs it. It does not stop the running worker.
                duraklatildi = true;
                AppCore.WriteLogWithItems(SourceName, DestinationName, "Duraklatıldı", lvi, lvi2);
            }
        }

        /// <summary>
        /// b decides whether a refused cancel is logged. Internal callers pass false to stay quiet.
        /// </summary>
        public void Iptal(bool b)
        {
            if (!baslatildi)
            {
                if (b) AppCore.WriteErrorLogWithItems(SourceName, DestinationName, AppCore.CreateError("İşlem başlatılmadığı için iptal edilemedi"), lvi, lvi2);
            }
            else if (tamam && !bitirilmedi)
            {
                if (b) AppCore.WriteErrorLogWithItems(SourceName, DestinationName, AppCore.CreateError("İşlem zaten tamamlandığı için iptal edilemedi"), lvi, lvi2);
            }
            else
            {
                AppCore.WriteLogWithItems(SourceName, DestinationName, "İptal edildi", lvi, lvi2);
                // A cancelled run is no success, and a paused one is started afresh next time.
                tamam = duraklatildi = false;
                Bitir();
            }
        }

        public void YuzdeGoster()
        {
            if (AppCore.gecerli(sekme) && adet != null)
            {
                adet.yuzdeGoster(sekme.ProgressBar);
            }
            if (AppCore.adetTum != null) AppCore.adetTum.yuzdeGoster(AppCore.MainProgressBar);
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // The thread is stored so Bitir can abort it.
            bwThread = Thread.CurrentThread;
            if (Ayar.okuBool("PYuksekIsParcacikOncelik"))
            {
                try
                {
                    bwThread.Priority = ThreadPriority.Highest;
                }
                catch
                {
                }
            }

            try
            {
                base.OnDoWork(e);
            }
            catch (ThreadInterruptedException)
            {
                e.Cancel = true;
            }
            catch (ThreadAbortException)
            {
                e.Cancel = true;
                try
                {
                    // Resetting the abort lets the worker end normally, so RunWorkerCompleted and
                    // Bitir still fire.
                    Thread.ResetAbort();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // Any other failure finishes the task with the error logged against its rows.
                Bitir(ex);
            }
            // The pool thread goes on to other work, where Bitir must no longer abort it.
            bwThread = null;
        }
    }
}
