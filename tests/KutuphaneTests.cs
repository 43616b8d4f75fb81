/*
 * Checks library operations on the temporary library folder: copying a file and a folder without
 * overwriting an existing file, back and forward history between opened folders, and which files
 * get a list row. The copy test opens the library with klasorAc and waits until both lists show
 * their entries before copying. It then polls with Ortam.Bekle for the copied files and the log
 * line, because their results are not there as soon as the call returns.
 */
using System.IO;
using melsario;
using Xunit;

namespace belgeindir.Tests
{
    [Collection("program")]
    public class KutuphaneTests
    {
        [Fact]
        public void Kopyala_DosyayiVeKlasoruKopyalarVarolaninUstuneYazmaz()
        {
            string hedef = Path.Combine(Ortam.Kutuphane, "hedef");
            Directory.CreateDirectory(hedef);
            // A file inside alt lets the folder copy be checked by the file it contains.
            File.WriteAllText(Path.Combine(Ortam.Kutuphane, "alt", "ic.pdf"), "ic");
            Ortam.Ui(() => AppCore.klasorAc(Ortam.Kutuphane));
            Ortam.Bekle(() => AppCore.lviGetir(AppCore.FileList, "belge.pdf") != null && AppCore.lviGetir(AppCore.FolderList, "alt") != null);
            Ortam.Ui(() =>
            {
                AppCore.kutuphaneGorevi(AppCore.FileList, AppCore.gorev.kopyala, AppCore.lviGetir(AppCore.FileList, "belge.pdf"), true, hedef);
                AppCore.kutuphaneGorevi(AppCore.FolderList, AppCore.gorev.kopyala, AppCore.lviGetir(AppCore.FolderList, "alt"), true, hedef);
            });
            Ortam.Bekle(() => File.Exists(Path.Combine(hedef, "belge.pdf")) && File.Exists(Path.Combine(hedef, "alt", "ic.pdf")));
            // Changes the copied file so a second copy onto it can be told apart: the copy is
            // expected to log Geçersiz değer with the target path and to leave "eski" in place.
            File.WriteAllText(Path.Combine(hedef, "belge.pdf"), "eski");
            Ortam.Ui(() => AppCore.kutuphaneGorevi(AppCore.FileList, AppCore.gorev.kopyala, AppCore.lviGetir(AppCore.FileList, "belge.pdf"), true, hedef));
            Ortam.Bekle(() => Ortam.LogVar("Geçersiz değer: " + Path.Combine(hedef, "belge.pdf")));
            Assert.Equal("eski", File.ReadAllText(Path.Combine(hedef, "belge.pdf")));
        }

        [Fact]
        public void Gecmis_GeriVeIleriAcilanKlasorlerdeDolasir()
        {
            string alt = Path.Combine(Ortam.Kutuphane, "alt");
            Ortam.Ui(() =>
            {
                AppCore.klasorAc(Ortam.Kutuphane);
                AppCore.klasorAc(alt);
                // Opening alt after the library makes the library the geri entry, and going back
                // sets ileri to alt.
                Assert.Equal(Ortam.Kutuphane, AppCore.geri);
                AppCore.klasorAc(AppCore.geri);
                Assert.Equal(Ortam.Kutuphane, AppCore.FolderWatcher.Path);
                Assert.Equal(alt, AppCore.ileri);
                AppCore.klasorAc(AppCore.ileri);
                Assert.Equal(alt, AppCore.FolderWatcher.Path);
                // A folder that does not exist is not opened, FolderWatcher stays on alt, and a
                // Klasör açılamadı message is recorded.
                AppCore.klasorAc(Path.Combine(Ortam.Kutuphane, "yok"));
                Assert.Equal(alt, AppCore.FolderWatcher.Path);
                // Reopens the library root so later tests find the watcher there.
                AppCore.klasorAc(Ortam.Kutuphane);
            });
            Assert.True(Ortam.MesajVar("Klasör açılamadı"));
        }

        [Fact]
        public void DosyaSatiri_YalnizBelgelerIcinOlusur()
        {
            string yol = Path.Combine(Ortam.Kutuphane, "belge.pdf");
            // An .exe gets no row, while a document row has the full path as its Text and the file
            // name as its Name.
            Assert.Null(AppCore.CreateFileItem("program.exe", yol));
            Assert.Equal(new[] { yol, "belge.pdf" }, new[] { AppCore.CreateFileItem("belge.pdf", yol).Text, AppCore.CreateFileItem("belge.pdf", yol).Name });
        }
    }
}
