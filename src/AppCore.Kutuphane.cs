/*
 * Copies, moves, renames and deletes the files and folders shown in the library lists, running
 * each row's task as its own job on LibraryTab. kutuphaneGorevleri asks the shared questions once
 * (the destination folder, or the delete confirmation) and hands every checked row to
 * kutuphaneGorevi. kutuphaneGorevi works out the source and target paths on the calling thread and
 * leaves the file system work to the job.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace melsario
{
    public static partial class AppCore
    {
        /// <summary>A library task on the checked rows of both lists.</summary>
        public static void kutuphaneGorevleri(gorev g)
        {
            // Both lists are checked, so a selection may mix folders and files.
            List<ListViewItem> secili = secilenler("Lütfen seçim yapın", FolderList, FileList);
            if (secili == null) return;
            string hedef = null;
            if (g == gorev.kopyala || g == gorev.tasi)
            {
                // Copy and move ask for one destination for all rows; cancelling ends the task
                // before any job starts.
                hedef = girisKlasor("Lütfen hedef klasörü seçin", null, false);
                if (hedef == null) return;
            }
            else if (g == gorev.Delete && !soru("Silmek istediğinizen emin misiniz?")) return;
            // Each row is passed with its own list, which decides whether it is handled as a
            // folder or a file.
            foreach (ListViewItem i in secili) kutuphaneGorevi((Liste)i.ListView, g, i, false, hedef);
        }

        /// <summary>
        /// A library task on one row as a job; tekil (the right-clicked row) asks before deleting.
        /// Copy and move need the destination folder, and never overwrite.
        /// </summary>
        public static void kutuphaneGorevi(Liste l, gorev g, ListViewItem item, bool tekil, string klasor)
        {
            // Copy and move without a destination folder do nothing.
            if (!gecerli(item) || ((g == gorev.kopyala || g == gorev.tasi) && !gecerli(klasor))) return;
            if (g == gorev.Delete && tekil && !soru("Silmek istediğinizen emin misiniz?")) return;
            // The row's Tag holds the full path.
            string kaynak = (string)item.Tag, hedef = null;
            if (g == gorev.adlandir)
            {
                string ad = Giris(StringTranslator.Translate("Adlandır"), item.Name).Trim();
                // An empty or unchanged name ends the rename.
                if (ad == "" || ad == item.Name) return;
                // A rename keeps the entry in its source folder.
                hedef = Path.Combine(Path.GetDirectoryName(kaynak), ad);
            }
            else if (g != gorev.Delete) hedef = Path.Combine(klasor, Path.GetFileName(kaynak));
            bool dizin = l == FolderList;
            Islem p = new Islem("Dosya ve klasör işlemleri", kaynak + (hedef == null ? "" : " > " + hedef), 0, LibraryTab);
            p.DoWork += delegate
            {
                // Checked when the job runs, so a target that appeared after the row was chosen is
                // still refused, and the job fails with this message.
                if (hedef != null && (File.Exists(hedef) || Directory.Exists(hedef))) throw new IOException(StringTranslator.Translate("Geçersiz değer") + ": " + hedef);
                if (g == gorev.kopyala)
                {
                    if (dizin) klasorKopyala(kaynak, hedef);
                    else File.Copy(kaynak, hedef);
                }
                else if (g == gorev.Delete)
                {
                    // Deleting a folder removes everything inside it.
                    if (dizin) Directory.Delete(kaynak, true);
                    else File.Delete(kaynak);
                }
                else if (dizin) Directory.Move(kaynak, hedef);
                else File.Move(kaynak, hedef);
            };
            p.Basla();
        }

        static void klasorKopyala(string kaynak, string hedef)
        {
            Directory.CreateDirectory(hedef);
            // Files are copied first, then each subfolder is copied by recursion; File.Copy
            // without overwrite throws on an existing file, ending the copy part way through.
            foreach (string f in Directory.GetFiles(kaynak)) File.Copy(f, Path.Combine(hedef, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(kaynak)) klasorKopyala(d, Path.Combine(hedef, Path.GetFileName(d)));
        }
    }
}
