/*
 * Registers an HTTP download server as a repository element in an XML catalog, then fills that
 * element with MEDIA entries read from a products info file on the server.
 * CreateRepositoryNodeInXml has to run first, because it stores the server URL that
 * CreateXMLFromDirectoryStructure later uses in XPath to find the same repository element. That
 * element receives copies of the imported MEDIA nodes. When asked, each MEDIA node under it is
 * passed to the main window for display. WebExceptions are turned into message boxes instead of
 * being rethrown.
 */
using System.IO;
using System.Net;
using System.Windows.Controls;
using System.Xml;

namespace SyreRen
{
    /// <summary>
    /// HTTPServerRepository
    /// </summary>
    internal class HTTPServerRepository : Repository
    {
        /// <summary>
        /// Set by CreateRepositoryNodeInXml and matched against the url attribute in later XPath
        /// lookups, so it must hold the same string used to create the element.
        /// </summary>
        string httpServerRepositoryBaseFolderPath = string.Empty;
        /// <summary>
        /// Window that receives each MEDIA node when showInGrid is true.
        /// </summary>
        MainWindow mainformInstance;

        public HTTPServerRepository(MainWindow instance)
        {
            mainformInstance = instance;
        }
        /// <summary>
        /// The document must already have a root element named root, or SelectSingleNode returns
        /// null. The same document instance is changed in place and returned, with a repository
        /// element carrying url, localid "0" and type "server".
        /// </summary>
        public override XmlDocument CreateRepositoryNodeInXml(string strRepositoryName, XmlDocument tempXmlDoc)
        {
            httpServerRepositoryBaseFolderPath = strRepositoryName;
            XmlElement objRepElem = tempXmlDoc.CreateElement("repository");
            objRepElem.SetAttribute("url", strRepositoryName);
            objRepElem.SetAttribute("localid", "0");
            objRepElem.SetAttribute("type", "server");
            tempXmlDoc.SelectSingleNode("/root").AppendChild(objRepElem);
            return tempXmlDoc;
        }

        /// <summary>
        /// Captures the link text of each uppercase anchor, for example &lt;A
        /// HREF="a.zip"&gt;a.zip&lt;/A&gt; gives name "a.zip". The match is case-sensitive.
        /// </summary>
        static string GetDirectoryListingRegex()
        {
            return "<A HREF=\".*?\">(?<name>.*?)</A>";
        }

        public override void CreateXMLFromDirectoryStructure(string httpServerPath, FileSystemInfo[] fInfos, XmlDocument mainXmlDoc, int index, string Username, string Password, bool showInGrid, string fileDownloadLocation)
        {
            try
            {
                XmlDocument objInfoXML = new XmlDocument();
                XmlTextReader objTextReader = XMLProcessing.GetXMLData(httpServerPath + @"//" + Constants.PRODUCTS_INFO_FILE_NAME, Username, Password);
                if (objTextReader != null)
                {
                    objInfoXML.Load(objTextReader);

                    XmlNodeList objMediaList = objInfoXML.SelectNodes("//MEDIA");
                    foreach (XmlNode objNode in objMediaList)
                    {
                        // A deep ImportNode copy is needed because the MEDIA nodes belong to
                        // objInfoXML, and XmlNode.AppendChild rejects nodes from another document.
                        XmlNode importNode = mainXmlDoc.ImportNode(objNode, true);
                        mainXmlDoc.SelectSingleNode("//repository[@url='" + httpServerRepositoryBaseFolderPath + "']").AppendChild(importNode);
                    }
                    objInfoXML = null;
                    if (showInGrid)
                    {
                        // This selects from mainXmlDoc, so MEDIA nodes appended by earlier calls
                        // for the same URL are shown again along with the new ones.
                        XmlNodeList objRepNodeList = mainXmlDoc.SelectNodes("//repository[@url='" + httpServerRepositoryBaseFolderPath + "']/MEDIA");
                        foreach (XmlNode objNode in objRepNodeList)
                        {
                            mainformInstance.LoadGUIData(objNode);
                        }
                    }
                }
                else
                {
                    DMMessageBox.Show("Unable to read Information from Server XML", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                }
            }
            catch (WebException e)
            {
                // With no HTTP response, for example when the host cannot be reached, the method
                // returns without any message.
                HttpWebResponse errorResponse = e.Response as HttpWebResponse;
                if (errorResponse == null)
                    return;
                HttpStatusCode status = errorResponse.StatusCode;
                // Status codes other than these four show nothing.
                switch (status)
                {
                    case HttpStatusCode.NotFound:
                        DMMessageBox.Show("Download server threw a NOT FOUND exception for the url:\n" + httpServerPath + "\nVerify that server location is correct and server is Up and Running.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                        break;
                    case HttpStatusCode.Unauthorized:
                        DMMessageBox.Show("Download server threw a UNAUTHORIZED ACCESS exception.\nVerify that Username and Password are correct.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                        break;
                    case HttpStatusCode.RequestTimeout:
                        DMMessageBox.Show("Download Server threw a REQUEST TIMED OUT exception.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                        break;
                    case HttpStatusCode.GatewayTimeout:
                        DMMessageBox.Show("Download Server threw a GATEWAY TIMED OUT exception.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Returns null after showing the error text when the request fails, so callers must check
        /// for null and dispose a returned response.
        /// </summary>
        private HttpWebResponse GetResponse(string serverPath, string Username, string Password)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverPath);
            HttpWebResponse httpWebResponse = null;
            request.Credentials = new NetworkCredential(Username, Password);
            request.KeepAlive = true;
            try
            {
                httpWebResponse = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                DMMessageBox.Show(e.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }
            return httpWebResponse;
        }
    }
}
