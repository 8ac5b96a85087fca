using System.IO;
using System.Xml;

namespace SyreRen
{
    /// <summary>
    /// Base for repository sources. CreateRepositoryNodeInXml must run before
    /// CreateXMLFromDirectoryStructure on the same instance, because the second finds its
    /// repository node by the url the first stored.
    /// </summary>
    internal abstract class Repository
    {
        public abstract XmlDocument CreateRepositoryNodeInXml(string strRepositoryName, XmlDocument tempXmlDoc);

        public abstract void CreateXMLFromDirectoryStructure(string strRepositoryPath, FileSystemInfo[] fsInfo, XmlDocument objXmlDocument, int index, string strUserName, string strPassword, bool showInGrid, string fileDownloadLocation);
    }

    internal class LocalRepository : Repository
    {
        string localRepositoryBaseFolderPath = string.Empty;
        MainWindow mainformInstance;

        public LocalRepository(MainWindow instance)
        {
            mainformInstance = instance;
        }

        public override XmlDocument CreateRepositoryNodeInXml(string strRepositoryName, XmlDocument tempXmlDoc)
        {
            localRepositoryBaseFolderPath = strRepositoryName;
            XmlElement objRepElem = tempXmlDoc.CreateElement("repository");
            objRepElem.SetAttribute("url", strRepositoryName);
            // localid 1 and type local set this apart from the server variant, which writes 0 and
            // server.
            objRepElem.SetAttribute("localid", "1");
            objRepElem.SetAttribute("type", "local");
            tempXmlDoc.SelectSingleNode("/root").AppendChild(objRepElem);
            return tempXmlDoc;
        }

        public override void CreateXMLFromDirectoryStructure(string folderPathInRepository, FileSystemInfo[] FSInfo, XmlDocument mainXmlDoc, int index, string Username, string Password, bool showInGrid, string fileDownloadLocation)
        {
            XmlDocument infoXml = new XmlDocument();
            string strInfoFilePath = System.IO.Path.Combine(folderPathInRepository , Constants.LOCAL_CACHE_INFO_FILE_NAME);
            // When the info file is missing, the method returns with no message and adds nothing.
            if (System.IO.File.Exists(strInfoFilePath))
            {
                XmlTextReader objTextReader = XMLProcessing.GetXMLData(strInfoFilePath, Username, Password);
                if (objTextReader != null)
                {
                    // Load is not wrapped in a try, so malformed XML throws to the caller.
                    infoXml.Load(objTextReader);
                    XmlNodeList objMediaList = infoXml.SelectNodes("//MEDIA");
                    foreach (XmlNode objNode in objMediaList)
                    {
                        XmlNode importNode = mainXmlDoc.ImportNode(objNode, true);
                        // The node is found by the base path from CreateRepositoryNodeInXml, not
                        // by folderPathInRepository, so media read from any folder land under that
                        // repository.
                        mainXmlDoc.SelectSingleNode("//repository[@url='" + localRepositoryBaseFolderPath + "']").AppendChild(importNode);
                    }
                    infoXml = null;
                    if (showInGrid)
                    {
                        XmlNodeList objRepNodeList = mainXmlDoc.SelectNodes("//repository[@url='" + localRepositoryBaseFolderPath + "']/MEDIA");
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
        }
    }
}
