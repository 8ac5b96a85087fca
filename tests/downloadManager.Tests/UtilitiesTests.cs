/*
 * Pins down, with xUnit, how Utilities writes and reads the silent-install ini, reads compnts.dat,
 * license and control files, hashes files, normalises and compares paths, splits download URLs,
 * reads a GUID from the command line and picks a Download Manager update from the repository XML.
 * Each test gets a fresh instance with its own temporary folder. Utilities works on static
 * GlobalVariables and a main XML object, so the tests set those directly. Dispose then restores
 * the silent-install flag and path, the XML object, the product selection and APPDATA, and deletes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SyreRen;
using Xunit;

namespace downloadManager.Tests
{
    // The rules of Utilities that the download, installer and preferences jobs rest on.
    public class UtilitiesTests : IDisposable
    {
        /// <summary>
        /// Each test gets a new instance, so each has its own empty folder; the "N" format gives 32
        /// hex digits without hyphens.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dm-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before any test changes it, so that Dispose can put the real APPDATA back.
        /// </summary>
        private readonly string appData = Environment.GetEnvironmentVariable("APPDATA");

        public UtilitiesTests()
        {
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// Runs after each test. The statics reset here are shared by every test in the process, so
        /// if they stayed set, later tests would see another test's ini path, XML or selection.
        /// </summary>
        public void Dispose()
        {
            GlobalVariables.bSilentInstallation = false;
            GlobalVariables.strSilentIniPath = string.Empty;
            Utilities.SetMainXmlFileObj(null);
            GlobalVariables.SelectedProducts = null;
            Environment.SetEnvironmentVariable("APPDATA", appData);
            Directory.Delete(folder, true);
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void SilentIniKeysAreWrittenIntoTheirSectionsAndReadBack()
        {
            GlobalVariables.bSilentInstallation = true;
            GlobalVariables.strSilentIniPath = Path.Combine(folder, "response", "silent.ini");
            // With bSilentInstallation set, the path returned is exactly strSilentIniPath. Its
            // response subfolder is never created here, so the first write has to create it.
            Assert.Equal(GlobalVariables.strSilentIniPath, Utilities.GetSilentIniPath());

            Utilities.UpdateSilentINIFile("State", "ALLUSERS", "NO");
            Utilities.UpdateSilentINIFile("Data", "FootprintPath", "C:\\lib");
            Utilities.UpdateSilentINIFile("State", "IKNOWBEST", "YES");
            // ALLUSERS is written twice in one section; the read below expects the later YES to
            // replace the NO.
            Utilities.UpdateSilentINIFile("State", "ALLUSERS", "YES");

            string ini = GlobalVariables.strSilentIniPath;
            Assert.Equal("YES", Utilities.ReadSilentIniFilePart("State", "ALLUSERS", ini));
            // Section and key names match regardless of case.
            Assert.Equal("YES", Utilities.ReadSilentIniFilePart("state", "iknowbest", ini));
            Assert.Equal("C:\\lib", Utilities.ReadSilentIniFilePart("Data", "FootprintPath", ini));
            // A key is looked up only in its own section. ALLUSERS exists under State, yet under
            // Data it gives empty; a missing key or a missing file also gives empty, not an
            // exception.
            Assert.Equal(string.Empty, Utilities.ReadSilentIniFilePart("Data", "ALLUSERS", ini));
            Assert.Equal(string.Empty, Utilities.ReadSilentIniFilePart("State", "OnMaintenance", ini));
            Assert.Equal(string.Empty, Utilities.ReadSilentIniFilePart("State", "TargetDir", Path.Combine(folder, "missing.ini")));
            // The writes go to State, then Data, then State again, and must reuse the one [State]
            // header.
            Assert.Single(Array.FindAll(File.ReadAllLines(ini), l => l == "[State]"));
        }

        [Fact]
        public void SilentIniProductsAreTheLastSelectionAndTheUsersOwnIniIsNotRewritten()
        {
            // The generated ini: a second, smaller selection leaves none of the first behind.
            Environment.SetEnvironmentVariable("APPDATA", folder);
            // bSilentInstallation is still false here, so this is the generated ini, with APPDATA
            // pointing at the test folder for the call.
            string generated = Utilities.GetSilentIniPath();
            GlobalVariables.SelectedProducts = new Dictionary<string, bool> { { "Allegro Products", true }, { "OrCAD Products", true } };
            Utilities.UpdateProductsInSilentINIFile();
            Utilities.UpdateSilentINIFile("State", "ALLUSERS", "YES");
            GlobalVariables.SelectedProducts = new Dictionary<string, bool> { { "OrCAD Products", true } };
            // Two products, then one: Product1 becomes OrCAD Products and Product2 must be gone.
            // The State key written in between must survive this rewrite of Products.
            Utilities.UpdateProductsInSilentINIFile();

            Assert.Equal("OrCAD Products", Utilities.ReadSilentIniFilePart("Products", "Product1", generated));
            Assert.Equal(string.Empty, Utilities.ReadSilentIniFilePart("Products", "Product2", generated));
            Assert.Equal("YES", Utilities.ReadSilentIniFilePart("State", "ALLUSERS", generated));

            // A silent installation reads the user's own ini and writes nothing into it.
            GlobalVariables.bSilentInstallation = true;
            GlobalVariables.strSilentIniPath = WriteFile("user.ini", "[State]\nHOME=D:\\home\nCONFIGURE_FIREWALL=Y\n[Products]\nProduct1=Allegro Products\n");
            string userIni = File.ReadAllText(GlobalVariables.strSilentIniPath);
            // Both calls run with a user ini in place; the whole text is compared before and
            // after, so any added key or reformatted line fails.
            Utilities.CreateSilentIniFileForClientInstall(SPB174MaintenanceMode.Modify);
            Utilities.CreateSilentINIFile();
            Assert.Equal(userIni, File.ReadAllText(GlobalVariables.strSilentIniPath));
        }

        [Fact]
        public void CompntsDatGivesTheReleaseTheProductsAndTheLicenseServer()
        {
            string compnts = WriteFile("compnts.dat",
                "[Release]\nVersion=17.4-2019\n[Products]\n1=Allegro Products\n2=Allegro Products\\Allegro PCB Router\n[LICENSE SERVERS]\nSERVER=5280@licsrv\n");

            // Version 17.4-2019 counts as release 17.4 but not as 17.2.
            Assert.True(Utilities.VerifyCompntsDatRelVersion(compnts, "17.4"));
            Assert.False(Utilities.VerifyCompntsDatRelVersion(compnts, "17.2"));

            // Gives the entries of [Products]. SplitString keeps the text after '='; the second
            // pass keeps the text after the backslash, and a name with no backslash stays whole.
            string[] lines = Utilities.ReadSilentIniFile(compnts);
            string[] products = Utilities.SplitString(lines, '=');
            Assert.Equal(new[] { "Allegro Products", "Allegro Products\\Allegro PCB Router" }, products);
            Assert.Equal(new[] { "Allegro Products", "Allegro PCB Router" }, Utilities.SplitString(products, '\\'));
            // Section names may contain a space.
            Assert.Equal("5280@licsrv", Utilities.ReadSilentIniFilePart("LICENSE SERVERS", "SERVER", compnts));

            // A file without a Products section gives null, not an empty array, and SplitString
            // passes null through.
            Assert.Null(Utilities.ReadSilentIniFile(WriteFile("empty.dat", "[Release]\nVersion=17.4\n")));
            Assert.Null(Utilities.SplitString(null, '='));
        }

        [Fact]
        public void ChecksumIsTheLowerCaseMd5OfTheFile()
        {
            // The MD5 of the three bytes abc, as lower-case hex without separators; a missing file
            // gives an empty string instead of throwing.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utilities.GetFileChecksum(WriteFile("abc.txt", "abc")));
            Assert.Equal(string.Empty, Utilities.GetFileChecksum(Path.Combine(folder, "missing.zip")));
        }

        [Fact]
        public void PathsAreNormalisedAndComparedAsFolders()
        {
            // Forward slashes become backslashes, doubled separators collapse to one, and a
            // trailing separator is kept, so \/17.40.000/ ends as \17.40.000\.
            Assert.Equal("C:\\cache\\SPB174\\BASE\\17.40.000\\", Utilities.NormalizePath("C:\\cache\\\\SPB174/BASE\\/17.40.000/"));
            // The leading double backslash of a UNC path survives, while the doubled slash after
            // share collapses.
            Assert.Equal("\\\\server\\share\\media", Utilities.NormalizePath("\\\\server\\share//media"));

            // Case, slash kind and a trailing separator are ignored. C:\Cache and C:\Cache2
            // differ, so the whole folder must match, not a prefix, and an empty path matches
            // nothing.
            Assert.True(Utilities.CheckIfDirectoriesAreSame("C:\\Cache\\", "c:/cache"));
            Assert.False(Utilities.CheckIfDirectoriesAreSame("C:\\Cache", "C:\\Cache2"));
            Assert.False(Utilities.CheckIfDirectoriesAreSame("", "C:\\Cache"));

            Assert.True(Utilities.IsFileRemote("\\\\server\\share"));
        }

        [Fact]
        public void DownloadedFileNameAndMediaPathComeFromItsUrl()
        {
            string fileName = null;
            string mediaPath = "SPB174/BASE/17.40.000/";
            // The query after '?' is left off the file name. The media path passed in is expected
            // back unchanged, rather than the URL's folder, which would begin with files/t0k/.
            Utilities.ExtractFileNameAndMediaPath("http://127.0.0.1:8080/files/t0k/SPB174/BASE/17.40.000/Disk1.zip?x=1", ref fileName, ref mediaPath);
            Assert.Equal("Disk1.zip", fileName);
            Assert.Equal("SPB174/BASE/17.40.000/", mediaPath);

            mediaPath = string.Empty;
            // With an empty media path, the folder of a local file path is taken, ending in a
            // backslash.
            Utilities.ExtractFileNameAndMediaPath("C:\\cache\\SPB174\\HOTFIX\\Hotfix.zip", ref fileName, ref mediaPath);
            Assert.Equal("Hotfix.zip", fileName);
            Assert.Equal("C:\\cache\\SPB174\\HOTFIX\\", mediaPath);
        }

        /// <summary>
        /// Main XML with a local repository and a server repository whose url is
        /// Constants.DOWNLOAD_SERVER_PATH, each holding the given MEDIA elements.
        /// </summary>
        private static XmlDocument DownloadManagerHotfixes(string localMedias, string serverMedias)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<root><repository url='C:\\Cache\\' type='local'>" + localMedias + "</repository>" +
                        "<repository url='" + Constants.DOWNLOAD_SERVER_PATH + "' type='server'>" + serverMedias + "</repository></root>");
            return doc;
        }

        private static string Hotfix(string guid, string version, string status)
        {
            return "<MEDIA TYPE='HOTFIX'><GUID>" + guid + "</GUID><RELEASE_VERSION>" + version + "</RELEASE_VERSION><MEDIASTATUS>" + status + "</MEDIASTATUS></MEDIA>";
        }

        [Fact]
        public void DownloadManagerUpdateIsTheNewestLiveHotfixOfTheDownloadServer()
        {
            // The installed version is the assembly's (1.0.0.0) where no uninstall entry is read.
            string local = Hotfix(Constants.DWM_GUID, "90.0.0", "LIVE");
            // On the server, 2.0.0 and 3.0.0 are LIVE hotfixes with the Download Manager GUID.
            // 4.0.0 is EOL, 5.0.0 has another GUID, and 90.0.0 is only in the local repository. So
            // 3.0.0 is the expected newest.
            Utilities.SetMainXmlFileObj(DownloadManagerHotfixes(local,
                Hotfix(Constants.DWM_GUID, "2.0.0", "LIVE") + Hotfix(Constants.DWM_GUID, "3.0.0", "LIVE") +
                Hotfix(Constants.DWM_GUID, "4.0.0", "EOL") + Hotfix(Constants.GUID_174, "5.0.0", "LIVE")));
            string version = string.Empty;
            Assert.True(Utilities.IsDownloadManagerUpdateAvailable(ref version));
            Assert.Equal("3.0.0", version);

            Utilities.SetMainXmlFileObj(DownloadManagerHotfixes(local, Hotfix(Constants.DWM_GUID, "0.9.0", "LIVE")));
            version = string.Empty;
            Assert.False(Utilities.IsDownloadManagerUpdateAvailable(ref version));
            Assert.Equal(string.Empty, version);
        }

        [Fact]
        public void AutoUpdateGuidIsReadFromTheCommandLine()
        {
            GlobalVariables.strAutomationParameters = "/AUTOUPDATE/GUID=\"{FFAF5136-3901-43D7-8471-CD154C3545B6}\"";
            // index is the '=' that follows the GUID argument, and the value is read from there.
            int index = GlobalVariables.strAutomationParameters.IndexOf('=', GlobalVariables.strAutomationParameters.IndexOf(Constants.AUTOMATION_GUID_ARGUMENT));
            Assert.Equal(Constants.GUID_174, Utilities.GetTextBetweenQuotes(index));

            // The shell takes the quotes away from the arguments.
            GlobalVariables.strAutomationParameters = "/AUTOUPDATE/GUID={E45FE019-6C06-4FB1-A541-DCF1A88C812F}";
            index = GlobalVariables.strAutomationParameters.IndexOf('=');
            Assert.Equal(Constants.DWM_GUID, Utilities.GetTextBetweenQuotes(index));

            // A later argument's quotes are not this argument's value.
            GlobalVariables.strAutomationParameters = "/AUTOUPDATE/GUID={E45FE019-6C06-4FB1-A541-DCF1A88C812F}/LOG=\"C:\\dm.log\"";
            // Without quotes, the value must end where /LOG begins, not take the quoted log path.
            index = GlobalVariables.strAutomationParameters.IndexOf('=');
            Assert.Equal(Constants.DWM_GUID, Utilities.GetTextBetweenQuotes(index));
        }

        [Fact]
        public void LicenseServerVariableIsPortAtHostOfTheServerLine()
        {
            // From the SERVER line, the fourth field, 5280, and the second, licsrv, are joined as
            // port@host; the comment and VENDOR lines add nothing.
            GlobalVariables.strLicenseFilepath = WriteFile("license.lic", "# licence\nSERVER licsrv 0123456789ab 5280\nVENDOR cdslmd\n");
            Assert.Equal("5280@licsrv", Utilities.ReadCDSLicVarFromLicFile());

            GlobalVariables.strLicenseFilepath = Path.Combine(folder, "none.lic");
            // A license file that does not exist gives an empty string.
            Assert.Equal(string.Empty, Utilities.ReadCDSLicVarFromLicFile());
        }

        [Fact]
        public void ControlFileSelectsTheProductsOfTheTree()
        {
            GlobalVariables.ListOfAllProducts = new List<string> { "Allegro Products", "Allegro Products\\Allegro PCB Router", "OrCAD Products\\PSpice" };
            GlobalVariables.strControlFilepath = WriteFile("control.txt", "; products\nallegro pcb router\nOrCAD Products\\PSpice\nUnknown Tool\n");

            // The map is built from ListOfAllProducts, and the control file is then read against
            // it, so the order of these calls matters.
            Utilities.CreateControlFileProductMap();
            Utilities.ReadControlFile();

            // The ';' line is skipped. A bare leaf name matches its full path regardless of case,
            // and a full tree path matches as written. Unknown Tool goes to ListproductNotOnCD,
            // and Allegro Products is not selected because the file does not name it.
            Assert.Equal(new List<string> { "Allegro Products\\Allegro PCB Router", "OrCAD Products\\PSpice" }, GlobalVariables.ListproductOnCD);
            Assert.Equal(new List<string> { "Unknown Tool" }, GlobalVariables.ListproductNotOnCD);
        }
    }
}
