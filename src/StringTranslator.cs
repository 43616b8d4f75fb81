/*
 * Turns a Turkish interface text into English by exact lookup, unless AppCore.LanguageIndex is 1,
 * in which case the text is returned as it is. A text with no entry, and any failure during
 * lookup, gives back the input unchanged.
 */
using System;

namespace melsario
{
    public static class StringTranslator
    {
        /// <summary>
        /// A null input matches no case, so it comes back as null.
        /// </summary>
        public static string Translate(string str)
        {
            try
            {
                // Any other index, including 0 or a negative value, takes the English path. For
                // example, "Tamam" comes back as "Tamam" with index 1 and as "OK" otherwise.
                if (AppCore.LanguageIndex == 1)
                    return str;

                // s starts as the input, so a text without a case passes through. For example, a
                // text with no entry is returned exactly as given.
                string s = str;
                // Matching is ordinal and case-sensitive. "tamam" does not match "Tamam", and keys
                // with İ, ı, ş, ğ or ç need those exact characters. Each key can appear only once,
                // since duplicate case labels do not compile, so the order of the cases does not
                // change any result.
                switch (str)
                {
                    case "Açık":
                        s = "On";
                        break;
                    case "Adlandır":
                        s = "Rename";
                        break;
                    // "Ara" and "Arama" both give "Search", so an English text does not always
                    // lead back to a single Turkish key.
                    case "Ara":
                        s = "Search";
                        break;
                    case "Arabellek boyutu":
                        s = "Buffer size";
                        break;
                    case "Araç çubuğunda etiketleri gizle":
                        s = "Hide labels on toolbar";
                        break;
                    case "Arama (Tekil)":
                        s = "Search (Single)";
                        break;
                    case "Arama (Tüm)":
                        s = "Search (All)";
                        break;
                    case "Arama sekmesinde kal":
                        s = "Remain on the search tab";
                        break;
                    case "Arama":
                        s = "Search";
                        break;
                    case "Ayarlar sıfırlanamadı":
                        s = "Settings could not reset";
                        break;
                    case "Ayarlar sıfırlandı":
                        s = "Settings reset";
                        break;
                    case "Ayarlar sıfırlansın mı?":
                        s = "Are you confirm reset settings?";
                        break;
                    case "Ayarlar":
                        s = "Settings";
                        break;
                    case "Ayarları dışa aktarma":
                        s = "Export settings";
                        break;
                    case "Ayarları içe aktarma":
                        s = "Import settings";
                        break;
                    case "Bağlantı":
                        s = "Link";
                        break;
                    // Islem.Basla logs this text after RunWorkerAsync accepts the task.
                    case "Başlatıldı":
                        s = "Started";
                        break;
                    case "Başlık":
                        s = "Title";
                        break;
                    // Islem.Basla logs this text when a download has to wait for a free slot.
                    case "Beklemede":
                        s = "Pending";
                        break;
                    // The whole sentence must match, including the apostrophe character and the
                    // comma.
                    case "Belgeindir'e hoş geldiniz, lütfen kütüphaneniz için geçerli bir klasör seçin":
                        s = "Welcome to Belgeindir, please choose a valid folder for your library";
                        break;
                    case "Bilgi getirme (Tekil)":
                        s = "Get file info (Single)";
                        break;
                    case "Bilgi getirme (Tüm)":
                        s = "Get file info (All)";
                        break;
                    case "Bilinmiyor":
                        s = "Unknown";
                        break;
                    case "Birleştiriliyor":
                        s = "Joining";
                        break;
                    case "Boyut bilgisi getirme":
                        s = "Get file size";
                        break;
                    case "Boyut ve tür bilgilerini getir":
                        s = "Get file size and file type";
                        break;
                    case "Boyut":
                        s = "Size";
                        break;
            		case "Çok sayıda sekme açılacak, emin misiniz?":
                        s = "Will open many tabs, are you sure?";
                        break;
            		case "Çok sayıda sekme açılırken uyar":
                        s = "Warn when opening many tabs";
                        break;
                    case "Daha Fazla":
                        s = "More Results";
                        break;
                    // Only the full question matches. A shortened or reworded text falls through
                    // unchanged.
                    case "Değişiklerin geçerli olması için uygulamayı yeniden başlatmak istiyor musunuz?":
                        s = "You may need restart the application to apply these changes. Are you confirm?";
                        break;
                    case "Değiştirme Tarihi":
                        s = "Last Write Time";
                        break;
                    case "Dil":
                        s = "Language";
                        break;
                    case "Dışa Aktar":
                        s = "Export";
                        break;
                    case "Dosya adı getirme":
                        s = "Get file names";
                        break;
                    case "Dosya Adı":
                        s = "File Name";
                        break;
                    case "Dosya bilgisi getirme":
                        s = "Get file info";
                        break;
                    case "Dosya indirme":
                        s = "Download file";
                        break;
                    case "Dosya önizleme":
                        s = "Preview file";
                        break;
                    case "Dosya ve klasör işlemleri":
                        s = "File and directory tasks";
                        break;
                    // The key ends with a period, so the same text without it is not translated.
                    case "Dosya veya klasör açılamadı, uygulama ilişkilendirmesi geçerli olmayabilir.":
                        s = "Could not open a file or folder, the application may not be valid association.";
                        break;
                    case "Dosya zaten indirildi":
                        s = "File has already been downloaded";
                        break;
                    case "Duraklat":
                        s = "Pause";
                        break;
                    // Islem.Duraklat logs this text when a pause is accepted.
                    case "Duraklatıldı":
                        s = "Paused";
                        break;
                    case "Durdur":
                        s = "Stop";
                        break;
                    case "Durum":
                        s = "Status";
                        break;
                    case "Ekle":
                        s = "Add";
                        break;
                    case "Eş zamanlı indirme adedi":
                        s = "Simultaneous download count";
                        break;
                    case "Filtelendi":
                        s = "Filtered";
                        break;
                    case "Filtreleme":
                        s = "Filtering";
                        break;
                    case "Filtrelendi":
                        s = "Filtered";
                        break;
                    case "Filtrelenenleri aşağı taşı":
                        s = "Move bottom filtered items";
                        break;
                    case "Geçersiz değer":
                        s = "Invalid value";
                        break;
                    case "Gelişmiş önizleme modu":
                        s = "Advanced preview mode";
                        break;
                    case "Genel Ayarlar":
                        s = "General Settings";
                        break;
                    case "Geri":
                        s = "Back";
                        break;
                    case "Giriş":
                        s = "Home";
                        break;
                    case "Görev çubuğuna küçült":
                        s = "Minimize to taskbar";
                        break;
                    case "Hakkında":
                        s = "About";
                        break;
                    case "Hata":
                        s = "Error";
                        break;
                    case "Hazırlanıyor":
                        s = "Preparing";
                        break;
                    case "İçe Aktar":
                        s = "Import";
                        break;
                    case "İleri":
                        s = "Next";
                        break;
                    case "İlgili sekmeye geç":
                        s = "Skip to the relevant tab";
                        break;
                    // "İndir" and "İndirme" both give "Download".
                    case "İndir":
                        s = "Download";
                        break;
                    case "İndiriliyor":
                        s = "Downloading";
                        break;
                    case "İndirme (Bilinmeyen)":
                        s = "Download (Unknown)";
                        break;
                    case "İndirme (KB)":
                        s = "Download (KB)";
                        break;
                    case "İndirme":
                        s = "Download";
                        break;
                    // Islem.Iptal logs this text before it finishes the task.
                    case "İptal edildi":
                        s = "Canceled";
                        break;
                    case "İptal":
                        s = "Cancel";
                        break;
                    case "İsimlendirme":
                        s = "Naming";
                        break;
                    case "İstatistik":
                        s = "Statistics";
                        break;
                    case "İş parçacığı önceliği":
                        s = "Thread priority";
                        break;
                    // From here to the "İşlem zaten" entries, the keys are the messages that Islem
                    // passes to AppCore.CreateError. A change to the wording there needs the same
                    // change here, or the message stays in Turkish.
                    case "İşlem başlatılamadı":
                        s = "Could not start";
                        break;
                    case "İşlem başlatılmadığı için duraklatılamadı":
                        s = "Could not pause because the task was not started";
                        break;
                    case "İşlem başlatılmadığı için iptal edilemedi":
                        s = "Could not cancel because the task was not started";
                        break;
                    case "İşlem önceliği":
                        s = "Process priority";
                        break;
                    // Islem's watchdog raises this text when a run outlives its Timeout plus 3000
                    // ms.
                    case "İşlem zaman aşımına uğradı":
                        s = "The operation has timed-out";
                        break;
                    case "İşlem zaten tamamlandığı için başlatılamadı":
                        s = "Could not start because the task is already completed";
                        break;
                    case "İşlem zaten tamamlandığı için duraklatılamadı":
                        s = "Could not pause because the task is already completed";
                        break;
                    case "İşlem zaten tamamlandığı için iptal edilemedi":
                        s = "Could not cancel because the task is already completed";
                        break;
                    case "İşlem":
                        s = "Task";
                        break;
                    case "Kapalı":
                        s = "Off";
                        break;
                    case "Kapat":
                        s = "Close";
                        break;
                    case "Kaynak":
                        s = "Source";
                        break;
                    case "Klasör açılamadı":
                        s = "Folder could not be opened";
                        break;
                    case "Klasör Adı":
                        s = "Folder Name";
                        break;
                    case "Klasör listeleme":
                        s = "List directory";
                        break;
                    case "Konum":
                        s = "Path";
                        break;
                    case "Konuyla ilgili klasöre indir":
                        s = "Download to the relevant folder";
                        break;
                    case "Kopyala":
                        s = "Copy";
                        break;
                    case "Kullanılan Sürüm":
                        s = "Used Version";
                        break;
                    case "Kütüphane klasörü":
                        s = "Library folder";
                        break;
                    case "Kütüphane":
                        s = "Library";
                        break;
                    case "Lütfen aramak istediğiniz konuyu yazın":
                        s = "Please type in the subject you want to search";
                        break;
                    case "Lütfen ayarların kaydedileceği dosyayı seçin":
                        s = "Please select file to saving settings";
                        break;
                    case "Lütfen ayarların okunacağı dosyayı seçin":
                        s = "Please select file which reading settings";
                        break;
                    case "Lütfen dosya bilgilerinin getirilmesini bekleyin":
                        s = "Please wait for the introduction of information";
                        break;
                    case "Lütfen geçerli bir giriş yapın":
                        s = "Please enter a valid value";
                        break;
                    case "Lütfen geçerli bir klasör seçin":
                        s = "Please choose a valid folder";
                        break;
                    case "Lütfen geçerli bir kütüphane klasörü seçin":
                        s = "Please choose a valid folder for your library";
                        break;
                    case "Lütfen görüntülemek istediğiniz klasörü seçin":
                        s = "Please select the folder you want to view";
                        break;
                    case "Lütfen hedef klasörü seçin":
                        s = "Please select the destination folder";
                        break;
                    case "Lütfen seçim yapın veya dosyaya çift tıklayın":
                        s = "Please select or double-click the item";
                        break;
                    case "Lütfen seçim yapın":
                        s = "Please select";
                        break;
                    case "Oluşturma Tarihi":
                        s = "Creation Time";
                        break;
                    case "Önizleme":
                        s = "Preview";
                        break;
                    case "Parça indirme":
                        s = "Download segment";
                        break;
                    case "Parça sayısı":
                        s = "Segment count";
                        break;
                    case "Performans":
                        s = "Performance";
                        break;
                    case "Programın yeni sürümünü indirmek ister misiniz?":
                        s = "Do you want to download the new version of the program?";
                        break;
                    case "Reg dosyası":
                        s = "Reg file";
                        break;
                    case "Seçilenleri silmek istediğinizden emin misiniz?":
                        s = "Are you sure you want to delete selected items?";
                        break;
                    case "Seçimde filtrelenenleri atla":
                        s = "Skip filtered items on selection";
                        break;
                    case "Seçimde indirilenleri atla":
                        s = "Skip downloaded items on selection";
                        break;
                    case "Sıfırla":
                        s = "Reset";
                        break;
                    case "Sınırsız":
                        s = "Unlimited";
                        break;
                    case "Sil":
                        s = "Delete";
                        break;
                    case "Silmek istediğinizen emin misiniz?":
                        s = "Are you sure you want to delete?";
                        break;
                    case "Sonlandırılıyor":
                        s = "Terminating";
                        break;
                    case "Sonuç miktarı":
                        s = "Results per search";
                        break;
                    case "Sunucu adı getirme":
                        s = "Get server names";
                        break;
                    case "Sunucu bilgisi getirme":
                        s = "Get server name";
                        break;
                    case "Sunucu":
                        s = "Server";
                        break;
                    // The same key is used for the OK label, so every "Tamam" gets this one
                    // translation.
                    case "Tamam":
                        s = "OK";
                        break;
                    case "Tamamlandı":
                        s = "Completed";
                        break;
                    case "Tarayıcı uyarılarını engelle":
                        s = "Prevent browser warnings";
                        break;
                    case "Tarih":
                        s = "Date";
                        break;
                    case "Taşı":
                        s = "Move";
                        break;
                    case "Tümünü Seç":
                        s = "Select All";
                        break;
                    case "Tür farklı":
                        s = "Different types";
                        break;
                    case "Tür":
                        s = "Type";
                        break;
                    case "Uygulama yeniden başlatılamadı":
                        s = "The application could not be restarted";
                        break;
                    // Program.Main shows this text when the named mutex is already held and no
                    // arguments were given.
                    case "Uygulama zaten çalışıyor":
                        s = "The application is already running";
                        break;
                    case "Varsayılan dosya türü":
                        s = "Default file type";
                        break;
                    case "Varsayılan görüntüleyici":
                        s = "Default viewer";
                        break;
                    case "Yeni Sürüm":
                        s = "New Version";
                        break;
                    case "Yeni sürüm kontrolü":
                        s = "New version control";
                        break;
                    case "Yenile":
                        s = "Reload";
                        break;
                    case "Yüksek":
                        s = "High";
                        break;
                    case "Zaman Aşımı":
                        s = "Timeout";
                        break;
                }
                // Returns the mapped English text, or the input when no case matched.
                return s;
            }
            catch
            {
                // Any exception during the lookup gives back the input, so callers always receive
                // some text back when their input is not null.
                return str;
            }
        }
    }
}
