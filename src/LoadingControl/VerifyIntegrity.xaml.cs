/*
 * Verifies a downloaded media when its window loads. For every file element under the given xml
 * node, it checks that the file exists in the download folder and that its checksum matches the
 * element's checksum attribute. It adds one row per file to the bound list as it goes, then writes
 * a summary line and a log entry after the last file.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using SyreRen;

namespace LoadingControl
{
    /// <summary>
    /// Checks each file of a downloaded media against the checksum of the release xml and shows which
    /// files are missing or differ.
    /// </summary>
    public partial class VerifyIntegrity : Window
    {
        private XmlNode filesNode;
        private string downloadLocation;
        private ObservableCollection<FileIntegrity> files = new ObservableCollection<FileIntegrity>();

        public class FileIntegrity
        {
            public string FileName { get; set; }
            public string Status { get; set; }
        }

        public VerifyIntegrity(XmlNode argFilesNode, string argDownloadLocation)
        {
            InitializeComponent();
            filesNode = argFilesNode;
            downloadLocation = argDownloadLocation;
            FileList.ItemsSource = files;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int failedFiles = 0;
            // Files are checked one after another. Each await returns to the UI thread, so rows
            // appear in xml order and the bound collection is only changed on that thread.
            foreach (XmlNode fileNode in filesNode.SelectNodes("file"))
            {
                string fileName = fileNode.InnerText;
                // Every file element needs a checksum attribute, and the element's text is the
                // file name relative to the download location.
                string expectedChecksum = fileNode.Attributes["checksum"].Value;
                string filePath = Path.Combine(Utilities.ReplaceForwardSlashWithBackwardSlash(downloadLocation), fileName);

                // Checksums of large files take a while: compute them away from the UI thread.
                string status = await Task.Run(() =>
                {
                    if (!File.Exists(filePath))
                        return "Missing";
                    return Utilities.GetFileChecksum(filePath) == expectedChecksum ? "OK" : "Checksum differs";
                });
                // Any status other than OK counts as a failure, so missing and differing files add
                // up: with three files and one missing, the text reads "1 of 3 files are missing
                // or differ."
                if (status != "OK")
                {
                    failedFiles++;
                }
                files.Add(new FileIntegrity { FileName = fileName, Status = status });
            }

            VerifyStatusText.Text = failedFiles == 0
                ? "All " + files.Count + " files of the media are intact."
                : failedFiles + " of " + files.Count + " files are missing or differ. Download the media again.";
            Logger.WriteToLog("Verify integrity of " + downloadLocation + ": " + VerifyStatusText.Text);
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
