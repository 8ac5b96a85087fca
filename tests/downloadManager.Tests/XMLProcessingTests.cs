/*
 * Tests for the static XMLProcessing methods. Each test builds a small XmlDocument, usually a root
 * holding one server repository of MEDIA elements, calls one or more XMLProcessing methods and
 * checks the returned value or the nodes left in the document. The three merge tests pass a main
 * list, a server list and an empty diff document, then read the merged result back out of the
 * diff. The assembly attribute makes the whole test assembly run its tests one at a time.
 */
using System.Xml;
using SyreRen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace downloadManager.Tests
{
    // The merge of the server's release list into the main document (job 4) and the look-ups that read it.
    public class XMLProcessingTests
    {
        /// <summary>
        /// The repository url of every document built by Repository. The first merge test counts
        /// MEDIA under a repository with this url in the diff, so the merge is expected to carry
        /// the url across.
        /// </summary>
        private const string Server = "https://downloads.vendor.example/downloads/";

        /// <summary>
        /// Builds one MEDIA element by plain string concatenation, with no escaping, so arguments
        /// must not contain apostrophes or angle brackets. PRODUCT, GUID and RELEASE_DATE are
        /// fixed. The optional extra markup goes just before FILES.
        /// </summary>
        private static string Media(string id, string type, string version, string status, string downloadStatus, string files, string extra = "")
        {
            return "<MEDIA id='" + id + "' TYPE='" + type + "'><PRODUCT>SPB</PRODUCT><GUID>{G}</GUID>" +
                   "<RELEASE_VERSION>" + version + "</RELEASE_VERSION><RELEASE_DATE>2020-01-10</RELEASE_DATE>" +
                   "<MEDIASTATUS>" + status + "</MEDIASTATUS><DOWNLOADSTATUS>" + downloadStatus + "</DOWNLOADSTATUS>" +
                   extra + "<FILES>" + files + "</FILES></MEDIA>";
        }

        /// <summary>
        /// Main and server documents share this wrapper, so they differ only in their MEDIA
        /// children.
        /// </summary>
        private static XmlDocument Repository(params string[] medias)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<root><repository url='" + Server + "' localid='0' type='server'>" + string.Concat(medias) + "</repository></root>");
            return doc;
        }

        /// <summary>
        /// Returns the first MEDIA whose RELEASE_VERSION text equals the version, or null if none
        /// does. Each test gives its media distinct versions, so the match is unambiguous.
        /// </summary>
        private static XmlNode MediaOf(XmlDocument doc, string version)
        {
            return doc.SelectSingleNode("//MEDIA[RELEASE_VERSION='" + version + "']");
        }

        [Fact]
        public void MergeTakesNewAndChangedMediaKeepsLocalStateAndMarksRemovedMediaEndOfLife()
        {
            // Media 1 and 12 are downloaded locally; media 13 is not.
            XmlDocument main = Repository(
                Media("1", "BASE", "17.40.000", "LIVE", "downloaded", "<file checksum='aa'>Disk1.zip</file>"),
                Media("12", "HOTFIX", "17.40.001", "LIVE", "downloaded", "<file checksum='bb'>Hotfix.zip</file>"),
                Media("13", "HOTFIX", "17.40.002", "LIVE", "not downloaded", "<file checksum='cc'>Hotfix.zip</file>"));
            // Against main, media 1 is unchanged, media 12 has a new checksum (bb to b2), media 13
            // is gone and media 14 is new.
            XmlDocument server = Repository(
                Media("1", "BASE", "17.40.000", "LIVE", "not downloaded", "<file checksum='aa'>Disk1.zip</file>"),
                Media("12", "HOTFIX", "17.40.001", "LIVE", "not downloaded", "<file checksum='b2'>Hotfix.zip</file>"),
                Media("14", "HOTFIX", "17.40.003", "LIVE", "not downloaded", "<file checksum='dd'>Hotfix.zip</file>"));
            XmlDocument diff = new XmlDocument();
            diff.LoadXml("<root/>");

            // The diff starts as an empty root, and true reports that at least one media differed.
            Assert.True(XMLProcessing.CompareAndUpdateXmlFiles(main, server, diff));

            // An unchanged media keeps the local download status rather than the server's "not
            // downloaded".
            Assert.Equal("downloaded", MediaOf(diff, "17.40.000").SelectSingleNode("DOWNLOADSTATUS").InnerText);
            Assert.Equal("b2", MediaOf(diff, "17.40.001").SelectSingleNode("FILES/file").Attributes["checksum"].Value);
            // A changed media takes the server copy whole, so its earlier "downloaded" state is
            // dropped.
            Assert.Equal("not downloaded", MediaOf(diff, "17.40.001").SelectSingleNode("DOWNLOADSTATUS").InnerText);
            // A media missing from the server stays in the result but is marked end-of-life.
            Assert.Equal(Constants.MEDIASTATUSENDOFLIFE, MediaOf(diff, "17.40.002").SelectSingleNode("MEDIASTATUS").InnerText);
            Assert.NotNull(MediaOf(diff, "17.40.003"));
            // Four media: 1, 12 and 14 from the server plus the retired 13.
            Assert.Equal(4, diff.SelectNodes("//repository[@url='" + Server + "']/MEDIA").Count);
        }

        [Fact]
        public void MergeOfAnUnchangedListReportsNoChange()
        {
            // Two files per media, so equality is checked across more than one file.
            string files = "<file checksum='aa'>Disk1.zip</file><file checksum='ee'>Release_Notes.pdf</file>";
            XmlDocument main = Repository(Media("1", "BASE", "17.40.000", "LIVE", "downloaded", files));
            XmlDocument server = Repository(Media("1", "BASE", "17.40.000", "LIVE", "not downloaded", files));
            XmlDocument diff = new XmlDocument();
            diff.LoadXml("<root/>");

            // Nothing changed, so the result is false, yet the diff is still filled and the local
            // status survives.
            Assert.False(XMLProcessing.CompareAndUpdateXmlFiles(main, server, diff));
            Assert.Equal("downloaded", MediaOf(diff, "17.40.000").SelectSingleNode("DOWNLOADSTATUS").InnerText);
        }

        [Fact]
        public void MergeSeesAFileAddedToAMedia()
        {
            XmlDocument main = Repository(Media("1", "BASE", "17.40.000", "LIVE", "downloaded", "<file checksum='aa'>Disk1.zip</file>"));
            // The server keeps the first file and adds a second one.
            XmlDocument server = Repository(Media("1", "BASE", "17.40.000", "LIVE", "not downloaded", "<file checksum='aa'>Disk1.zip</file><file checksum='ff'>Disk2.zip</file>"));
            XmlDocument diff = new XmlDocument();
            diff.LoadXml("<root/>");

            // Adding a file alone counts as a change.
            Assert.True(XMLProcessing.CompareAndUpdateXmlFiles(main, server, diff));
            Assert.Equal(2, MediaOf(diff, "17.40.000").SelectNodes("FILES/file").Count);
        }

        [Fact]
        public void LookUpsFindTheHotfixVersionAndTheBaseProduct()
        {
            // A BASE and a HOTFIX media share the GUID, and their download status is empty.
            XmlDocument doc = Repository(
                Media("1", "BASE", "17.40.000", "LIVE", "", "<file checksum='aa'>Disk1.zip</file>"),
                Media("12", "HOTFIX", "17.40.001", "LIVE", "", "<file checksum='bb'>Hotfix.zip</file>"));

            Assert.Equal("17.40.001", XMLProcessing.GetUpdateVersionOnServer(doc, "{G}"));
            // An unknown GUID gives an empty string, not null.
            Assert.Equal(string.Empty, XMLProcessing.GetUpdateVersionOnServer(doc, "{OTHER}"));
            Assert.Equal("SPB", XMLProcessing.GetProductNameFromGuid(doc, "{G}"));
            string product = null, version = null;
            // Only the version is checked. It is the BASE release, 17.40.000, not the hotfix.
            XMLProcessing.GetProductNameAandVersionFromGuid(doc, "{G}", ref product, ref version);
            Assert.Equal("17.40.000", version);
        }

        [Fact]
        public void DetailsFileIsTheNamedOneOrTheDefaultReleaseNotes()
        {
            // Media 1 names its details file in a different case from the file it lists. Media 2
            // names none but lists the default release notes. Media 3 has neither.
            XmlDocument doc = Repository(
                Media("1", "BASE", "17.40.000", "LIVE", "", "<file checksum='aa'>Notes.html</file>", "<DETAILSFILE>notes.HTML</DETAILSFILE>"),
                Media("2", "BASE", "17.40.100", "LIVE", "", "<file checksum='aa'>Release_Notes.pdf</file>", "<DETAILSFILE></DETAILSFILE>"),
                Media("3", "BASE", "17.40.200", "LIVE", "", "<file checksum='aa'>Disk1.zip</file>"));

            // The named file is found despite the case difference.
            Assert.True(XMLProcessing.IsDetailsFileAvailable(MediaOf(doc, "17.40.000")));
            Assert.True(XMLProcessing.IsDetailsFileAvailable(MediaOf(doc, "17.40.100")));
            Assert.False(XMLProcessing.IsDetailsFileAvailable(MediaOf(doc, "17.40.200")));
        }

        [Fact]
        public void RepositoryTagIsMatchedExactlyOrAsTheSameFolder()
        {
            XmlDocument doc = new XmlDocument();
            // A local repository whose url ends with a backslash.
            doc.LoadXml("<root><repository url='C:\\Users\\u\\Cache\\' localid='1' type='local'/></root>");

            Assert.True(XMLProcessing.CheckExistingRepositoryTag(doc, "C:\\Users\\u\\Cache\\"));
            // The check is exact: a lower-case path without the trailing backslash is not matched.
            Assert.False(XMLProcessing.CheckExistingRepositoryTag(doc, "c:\\users\\u\\cache"));

            string path = "c:/users/u/cache";
            // For the same folder, written in lower case with forward slashes and no trailing
            // separator, the path is rewritten through ref to the stored url.
            XMLProcessing.CheckAndReplaceRepositoryTag(doc, ref path);
            Assert.Equal("C:\\Users\\u\\Cache\\", path);
        }

        [Fact]
        public void OldFormatMediaGetCategoriesAndTheLicenceManagerSpellingIsMended()
        {
            XmlDocument doc = new XmlDocument();
            // Media 1 and 2 have no CATEGORY. Media 3 has one with the misspelling.
            doc.LoadXml("<root><repository url='x'>" +
                        "<MEDIA id='1' TYPE='BASE'><FAMILY>Sigrity</FAMILY></MEDIA>" +
                        "<MEDIA id='2' TYPE='BASE'><FAMILY>SPB</FAMILY><INSTALLATIONGUIDE>guide.pdf</INSTALLATIONGUIDE></MEDIA>" +
                        "<MEDIA id='3' TYPE='BASE'><FAMILY>LM</FAMILY><CATEGORY>Licence Manager</CATEGORY><INSTALLATIONGUIDE/></MEDIA>" +
                        "</repository></root>");

            // True reports that the document was modified.
            Assert.True(XMLProcessing.UpdateXMLFileForBackwardCompatibility(doc));

            // Media 1's family value maps to its own category constant, while media 2's family
            // gets the default category.
            Assert.Equal(Constants.TreeView_Release_Sigrity, doc.SelectSingleNode("//MEDIA[@id='1']/CATEGORY").InnerText);
            Assert.Equal(Constants.TreeView_Default_Selection, doc.SelectSingleNode("//MEDIA[@id='2']/CATEGORY").InnerText);
            // Existing installation-guide text is left as it was.
            Assert.Equal("guide.pdf", doc.SelectSingleNode("//MEDIA[@id='2']/INSTALLATIONGUIDE").InnerText);
            Assert.Equal("License Manager", doc.SelectSingleNode("//MEDIA[@id='3']/CATEGORY").InnerText);
        }
    }
}
