using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

namespace SyreRen
{
    class XMLProcessing
    {
        /// <summary>
        /// Check whether a repository tag for a given path exists in xml document.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool CheckExistingRepositoryTag(XmlDocument xmlDoc, string filePath)
        {
            if (null == xmlDoc)
            {
                return false;
            }
            // URL comparison is exact and case-sensitive; each repository element must carry a url
            // attribute.
            int repositoryTagCount = xmlDoc.SelectNodes("//repository").Count;

            //  There are existing repository tags
            if (repositoryTagCount > 0)
            {
                //  Gets the attribute url value from the tag.
                for (int tagCount = 0; tagCount < repositoryTagCount; tagCount++)
                {
                    string strTagURL = xmlDoc.SelectNodes("//repository")[tagCount].Attributes["url"].Value;
                    if (strTagURL == filePath)
                    {
                        //  Repository with the specified url already exists.
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Replaces the provided path with existing repository path if the provided path has difference only in case.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="filePath"></param>
        public static void CheckAndReplaceRepositoryTag(XmlDocument xmlDoc, ref string filePath)
        {
            if (null == xmlDoc)
            {
                return;
            }
            // The count is taken once before the loop; the node list is queried again on each
            // pass.
            int repositoryTagCount = xmlDoc.SelectNodes("//repository").Count;

            //  There are existing repository tags
            if (repositoryTagCount > 0)
            {
                //  Gets the attribute url value from the tag.
                for (int tagCount = 0; tagCount < repositoryTagCount; tagCount++)
                {
                    string strTagURL = xmlDoc.SelectNodes("//repository")[tagCount].Attributes["url"].Value;
                    if (Utilities.CheckIfDirectoriesAreSame(strTagURL, filePath))
                    {
                        filePath = strTagURL;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Updates the xml fields for backward compatibility.
        /// Initially all versions of Download Manager [until 17.2] does not display category info other than license page.
        /// Will not update the repo and MEDIA fields as they are not used declared in download manager
        /// </summary>
        public static bool UpdateXMLFileForBackwardCompatibility(XmlDocument mainXmlDocument)
        {
            XmlNodeList tempNodeList = mainXmlDocument.SelectSingleNode("descendant::root").ChildNodes;
            foreach (XmlNode repoNode in tempNodeList)
            {
                XmlNodeList nodeList = repoNode.SelectNodes("descendant::MEDIA");
                foreach (XmlNode mediaNode in nodeList)
                {
                    XmlNode categoryNode = mediaNode.SelectSingleNode("descendant::CATEGORY");
                    if (null == categoryNode)
                    {
                        // CATEGORY and SUBCATEGORY are added together only when CATEGORY is
                        // absent; an existing SUBCATEGORY is never checked on its own.
                        XmlNode newCategoryNode = mainXmlDocument.CreateNode(XmlNodeType.Element, "CATEGORY", null);
                        XmlNode familyNode = mediaNode.SelectSingleNode("descendant::FAMILY");
                        string strFamilyValue = familyNode.InnerText;

                        if (strFamilyValue == null)
                        {
                            strFamilyValue = string.Empty;
                        }
                        string strMediaID = mediaNode.Attributes["id"].Value;
                        string strCategoryNodeInnerText = string.Empty;
                        string strSubCategoryNodeInnerText = string.Empty;
                        Utilities.GetCategoryNodeInnerText(strMediaID, ref strCategoryNodeInnerText, ref strSubCategoryNodeInnerText, strFamilyValue);
                        newCategoryNode.InnerText = strCategoryNodeInnerText;
                        mediaNode.AppendChild(newCategoryNode);

                        XmlNode newSubCategoryNode = mainXmlDocument.CreateNode(XmlNodeType.Element, "SUBCATEGORY", null);

                        if (strSubCategoryNodeInnerText != string.Empty)
                        {
                            newSubCategoryNode.InnerText = strSubCategoryNodeInnerText;
                        }
                        // SUBCATEGORY is appended even when no subcategory text was found, leaving
                        // an empty element.
                        mediaNode.AppendChild(newSubCategoryNode);
                    }

                    XmlNode installationGuideNode = mediaNode.SelectSingleNode("descendant::INSTALLATIONGUIDE");

                    if (null == installationGuideNode)
                    {
                        XmlNode newInstallationGuideNode = mainXmlDocument.CreateNode(XmlNodeType.Element, "INSTALLATIONGUIDE", null);

                        XmlNode familyNode = mediaNode.SelectSingleNode("descendant::FAMILY");
                        string strFamilyValue = familyNode.InnerText;

                        if (strFamilyValue == null)
                        {
                            strFamilyValue = string.Empty;
                        }

                        string strMediaID = mediaNode.Attributes["id"].Value;
                        string strInstallationGuideNodeInnerText = string.Empty;
                        Utilities.GetInstallationGuideNodeInnerText(strMediaID, ref strInstallationGuideNodeInnerText, strFamilyValue);
                        newInstallationGuideNode.InnerText = strInstallationGuideNodeInnerText;
                        mediaNode.AppendChild(newInstallationGuideNode);
                        newInstallationGuideNode.InnerText = strInstallationGuideNodeInnerText;

                    }
                }
            }

            // Replace the misspelt Licence Manager with License Manager
            XmlNodeList licenseDescription = mainXmlDocument.SelectNodes("//CATEGORY[text()='Licence Manager']");
            foreach (XmlNode licenseText in licenseDescription)
            {
                licenseText.InnerText = "License Manager";
            }
            return true;
        }
        /// <summary>
        /// This method is used to List Family Names from Repo.xml
        /// </summary>
        /// <param name="xmLDocument">root XMl Node of Repo.xml</param>
        /// <param name="RepositoryName">Repository Name taken as input from User</param>
        /// <returns> List of Family names </returns>
        public static List<string> GetFamilyNames(XmlDocument xmLDocument, string RepositoryName)
        {
            List<string> ListFamilyNames = new List<string>();
            // Matches the repository URL exactly; every release must carry a family attribute, and
            // duplicate family names are kept.
            XmlNodeList FamilyNodes = xmLDocument.SelectNodes("//repository[@url='" + RepositoryName + "']//release");
            foreach (XmlNode family in FamilyNodes)
            {
                ListFamilyNames.Add(family.Attributes["family"].Value);
            }
            return ListFamilyNames;
        }

        /// <summary>
        /// This Method is used to fetch Pacakage Names from Repo.xml
        /// </summary>
        /// <param name="xmlDoc">root xml node of Repo.xml</param>
        /// <param name="FamilyNames">List of family names selected by user</param>
        /// <param name="RepositoryName">Repository name selected by User</param>
        /// <returns>Returns List of Package server nodes</returns>
        public static List<XmlNode> GetPackageNames(XmlDocument xmlDoc, List<string> FamilyNames, string RepositoryName)
        {
            // Returns server nodes, grouped in FamilyNames order; a family listed twice adds its
            // servers twice.
            List<XmlNode> ListPackageNames = new List<XmlNode>();
            foreach (string family in FamilyNames)
            {
                XmlNodeList PackageNodes = xmlDoc.SelectNodes("//repository[@url='" + RepositoryName + "']//release[@family='" + family + "']//package//server");
                foreach (XmlNode package in PackageNodes)
                {
                    ListPackageNames.Add(package);
                }
            }
            return ListPackageNames;
        }

        /// <summary>
        /// Gets the xml data from the provided url and stores in an XmlTextReader
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static XmlTextReader GetXMLData(string url, string strUserName, string strPassword)
        {
            using (WebClient webClientObj = new WebClient())
            {
                webClientObj.Credentials = new System.Net.NetworkCredential(strUserName, strPassword);

                XmlTextReader xmltextreaderObj = null;
                MemoryStream stream = null;
                try
                {
                    // The whole response is read into memory first, so the reader still works
                    // after the WebClient is disposed.
                    stream = new MemoryStream(webClientObj.DownloadData(url));
                    xmltextreaderObj = new XmlTextReader(stream);
                    // With no resolver, the reader does not fetch external entities or DTDs named
                    // in the downloaded document.
                    xmltextreaderObj.XmlResolver = null;
                    // The reader now owns the stream; clearing the local marks that hand-over.
                    stream = null;
                }
                catch (Exception exceptionObj)
                {
                    DMMessageBox.Show(exceptionObj.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                }
                return xmltextreaderObj;
            }
        }


        /// <summary>
        /// Helper function to update the download status of a product in a repository.
        /// </summary>
        /// <param name="mainXmlDoc"> The xml document that needs to be updated </param>
        /// <param name="localRepositoryPath"> Repository Path </param>
        /// <param name="productName">Product Name </param>
        /// <param name="status">The Status that needs to be updated.</param>
        private static void AddDownloadStatusToPackage(XmlDocument mainXmlDoc,
            string localRepositoryPath,
            string productName,
            string status)
        {

          try
          {
            // A missing DownloadStatus makes SelectSingleNode return null; the resulting exception
            // is shown to the user instead of thrown.
            mainXmlDoc.SelectSingleNode("//repository[@url='" + localRepositoryPath + "']//PRODUCT[@name='" + productName + "']//DownloadStatus").InnerText = status;
          }
          catch (Exception exceptionObj)
          {
            DMMessageBox.Show(exceptionObj.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
          }
        }

        private static void CreateOrUpdateLocalMachineInfoNodeInXml(XmlDocument mainXmlDoc,
            string productName,
            string displayName,
            string displayVersion)
        {
            //Add a new node LocalMachineInfo (always appended as last node)
            XmlNode localMachineInfoNode = mainXmlDoc.SelectSingleNode("//LocalMachineInfo");

            if (null == localMachineInfoNode)
            {
                localMachineInfoNode = mainXmlDoc.CreateNode(XmlNodeType.Element,
                        "LocalMachineInfo", null);

                mainXmlDoc.DocumentElement.AppendChild(localMachineInfoNode);
            }

            XmlNode productNode = localMachineInfoNode.SelectSingleNode("./Product[@name='" + productName + "']");

            if (null == productNode)
            {
                productNode = mainXmlDoc.CreateNode(XmlNodeType.Element,
                    "Product", null);

                localMachineInfoNode.AppendChild(productNode);
            }

            // The name attribute is written only when missing, while DisplayName and
            // DisplayVersion are overwritten on every call.
            XmlAttribute nameAttribute = productNode.Attributes["name"];
            if (null == nameAttribute)
            {
                nameAttribute = mainXmlDoc.CreateAttribute("name");
                nameAttribute.Value = productName;
                productNode.Attributes.Append(nameAttribute);
            }

            XmlAttribute displayNameAttribute = productNode.Attributes["DisplayName"];
            if (null == displayNameAttribute)
            {
                displayNameAttribute = mainXmlDoc.CreateAttribute("DisplayName");
                productNode.Attributes.Append(displayNameAttribute);
            }
            displayNameAttribute.Value = displayName;

            XmlAttribute displayVersionAttribute = productNode.Attributes["DisplayVersion"];
            if (null == displayVersionAttribute)
            {
                displayVersionAttribute = mainXmlDoc.CreateAttribute("DisplayVersion");
                productNode.Attributes.Append(displayVersionAttribute);
            }
            displayVersionAttribute.Value = displayVersion;
        }

        /// <summary>
        /// Given an xml document and an xpath in it, returns the first node at xpath
        /// </summary>
        /// <param name="documentToSearch"></param>
        /// <param name="xPath"></param>
        /// <returns>XmlNode at xpath in documentToSearch</returns>
        public static XmlNode GetXmlNodeFromXPath(XmlDocument documentToSearch, string xPath)
        {
            try
            {
                // Null is returned both when nothing matches and when the XPath is invalid, the
                // latter after showing a message.
                return documentToSearch.SelectSingleNode(xPath);
            }
            catch (Exception exceptionObj)
            {
                DMMessageBox.Show(exceptionObj.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                return null;
            }
        }

        /// <summary>
        /// Given an xml document and an xpath in it, returns the all the nodes at xpath
        /// </summary>
        /// <param name="documentToSearch"></param>
        /// <param name="xPath"></param>
        /// <returns>XmlNodeList containing all nodes at xpath in documentToSearch </returns>
        public static XmlNodeList GetXmlNodeListFromXPath(XmlDocument documentToSearch, string xPath)
        {
            try
            { 
                // Null is returned only for an invalid XPath; no match gives an empty list.
                return documentToSearch.SelectNodes(xPath);
            }
            catch (Exception exceptionObj)
            {
                DMMessageBox.Show(exceptionObj.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                return null;
            }
        }

        /// <summary>
        /// Compares two xml files [i.e] Fetched file and new file and produces the difference [i.e] New files and deleted files and also modified Media id wise.
        /// </summary>
        /// <param name="mainXmlDoc"></param>
        /// <param name="tempXmlDoc"></param>
        /// <param name="diffXmlDoc"></param>
        public static bool CompareAndUpdateXmlFiles(XmlDocument mainXmlDoc, XmlDocument tempXmlDoc, XmlDocument diffXmlDoc)
        {
            bool isModified = false;
            string strRepositoryXPath = "//repository";
            string strURL = tempXmlDoc.SelectSingleNode(strRepositoryXPath).Attributes["url"].Value;
            string strLocalId = tempXmlDoc.SelectSingleNode(strRepositoryXPath).Attributes["localid"].Value;
            string strType = tempXmlDoc.SelectSingleNode(strRepositoryXPath).Attributes["type"].Value;

            // Deep is false, so the diff receives the repository element with its attributes but
            // none of its MEDIA children; each MEDIA is appended below as it is classified.
            XmlNode importedRepositoryNode = diffXmlDoc.ImportNode(tempXmlDoc.SelectSingleNode(strRepositoryXPath), false);
            diffXmlDoc.SelectSingleNode("//root").AppendChild(importedRepositoryNode);

            string strXPathMediaNode = "//repository[@url='" + strURL + "']/MEDIA";

            XmlNodeList xmlNodeListMediaNode;
            xmlNodeListMediaNode = tempXmlDoc.SelectNodes(strXPathMediaNode);

            foreach (XmlNode media in xmlNodeListMediaNode)
            {
                bool bChanged = false;

                string strMEDIAId = media.Attributes["id"].Value;
                string strProduct = media.SelectSingleNode("descendant::PRODUCT").InnerText;
                string strMediaType = media.Attributes["TYPE"].Value;
                string strReleaseVersion = media.SelectSingleNode("descendant::RELEASE_VERSION").InnerText;
                string strReleaseDate = media.SelectSingleNode("descendant::RELEASE_DATE").InnerText;

                // A media is identified by id, TYPE, PRODUCT and RELEASE_VERSION together; the
                // same id with another release version counts as new.
                string strMEDIAXPath = "//repository[@url='" + strURL + "']/MEDIA[@id='" + strMEDIAId +
                    "'][@TYPE='" + strMediaType + "'][PRODUCT='" + strProduct + "' and RELEASE_VERSION='" + strReleaseVersion + "']";

                XmlNode mainMedia = mainXmlDoc.SelectSingleNode(strMEDIAXPath);

                if (null == mainMedia)
                {
                    XmlNode newMedia = diffXmlDoc.ImportNode(media, true);
                    diffXmlDoc.SelectSingleNode(strRepositoryXPath).AppendChild(newMedia);
                    isModified = true;
                    continue;
                }

                //compare the FILE Node
                XmlNodeList tempMediaFileNodeList = media.SelectNodes("descendant::file");
                XmlNodeList mainMediaFileNodeList = mainMedia.SelectNodes("descendant::file");

                // Differing counts mark the media changed with no per-file check, e.g. 3 files in
                // the new list against 2 in the main one.
                if (tempMediaFileNodeList.Count == mainMediaFileNodeList.Count)
                {
                    foreach (XmlNode tempMediaFileNode in tempMediaFileNodeList)
                    {
                        string strTempMediaFileName = tempMediaFileNode.InnerText;
                        string strTempMediaFileChecksum = tempMediaFileNode.Attributes["checksum"].Value;

                        // A file matches only if both checksum and name are equal, so a renamed
                        // file or one with a new checksum marks the whole media changed.
                        string strFileXPath = "descendant::file" + "[@checksum='" + strTempMediaFileChecksum + "'][text()='" + strTempMediaFileName + "']";

                        XmlNode mainMediaFile = mainMedia.SelectSingleNode(strFileXPath);

                        if (null == mainMediaFile)
                        {
                            isModified = true;
                            bChanged = true;
                            break;
                        }
                    }
                } 
                else
                {
                    // Files were added to or removed from the media xml node.
                    bChanged = true;
                    isModified = true;
                }

                if (bChanged == true)
                {
                    XmlNode newMedia = diffXmlDoc.ImportNode(media, true);
                    diffXmlDoc.SelectSingleNode(strRepositoryXPath).AppendChild(newMedia);
                }
                else
                {
                    //Add the mainMedia
                    XmlNode newMedia = diffXmlDoc.ImportNode(mainMedia, true);
                    diffXmlDoc.SelectSingleNode(strRepositoryXPath).AppendChild(newMedia);
                }

            }

            //To handle deletions in the new version.
            XmlNodeList mainMediaNodeList = mainXmlDoc.SelectNodes(strXPathMediaNode);
            foreach (XmlNode mainMedia in mainMediaNodeList)
            {

                string strProduct = mainMedia.SelectSingleNode("descendant::PRODUCT").InnerText;
                string strMEDIAId = mainMedia.Attributes["id"].Value;
                string strMediaType = mainMedia.Attributes["TYPE"].Value;
                string strReleaseVersion = mainMedia.SelectSingleNode("descendant::RELEASE_VERSION").InnerText;
                string strReleaseDate = mainMedia.SelectSingleNode("descendant::RELEASE_DATE").InnerText;

                string strMEDIAXPath = "//repository[@url='" + strURL + "']/MEDIA[@id='" + strMEDIAId +
                    "'][@TYPE='" + strMediaType + "'][PRODUCT='" + strProduct + "' and RELEASE_VERSION='" + strReleaseVersion + "']";

                XmlNode tempMedia = tempXmlDoc.SelectSingleNode(strMEDIAXPath);

                if (null == tempMedia)
                {
                    XmlNode importedMainMedia = diffXmlDoc.ImportNode(mainMedia, true);
                    // Each removed media must contain a MEDIASTATUS element.
                    importedMainMedia.SelectSingleNode("descendant::MEDIASTATUS").InnerText = Constants.MEDIASTATUSENDOFLIFE;
                    diffXmlDoc.SelectSingleNode(strRepositoryXPath).AppendChild(importedMainMedia);
                    isModified = true;
                }
            }

            return isModified;
        }

        /// <summary>
        /// Takes an xml document from server:Release directory [i.e] Rel.xml as input and returns the version of the Update on the server. 
        /// </summary>
        /// <param name="relXmlDocAtSever"></param>
        /// <param name="strProductGuid"></param>
        /// <returns> Version of Update on the server.</returns>
        public static string GetUpdateVersionOnServer(XmlDocument relXmlDocAtSever, string strProductGuid)
        {
            string strHotfixVersionOnServer = string.Empty;
            // The first hotfix MEDIA with this GUID wins; an empty string means none was found.
            string XPath = "//MEDIA[@TYPE='" + Constants.MEDIATYPE_HOTFIX + "'][GUID='" + strProductGuid + "']/RELEASE_VERSION";
            XmlNode node = relXmlDocAtSever.SelectSingleNode(XPath);
            if (null != node)
            {
                strHotfixVersionOnServer = node.InnerText;
            }
            return strHotfixVersionOnServer;
        }

        /// <summary>
        /// Given GUID and xml document returns Product name and version associated with corresponding GUID
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="guid"></param>
        /// <param name="productName"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public static void GetProductNameAandVersionFromGuid(XmlDocument xmlDoc, string guid, ref string productName, ref string version)
        {
            // Only BASE media are searched; if none matches, productName and version keep the
            // values the caller passed in.
            string xpath = "//MEDIA[@TYPE='" + Constants.MEDIATYPE_BASE + "'][GUID='" + guid + "']";

            XmlNode node = xmlDoc.SelectSingleNode(xpath);

            if (null != node)
            {
                productName = node.SelectSingleNode("descendant::PRODUCT").InnerText;
                version = node.SelectSingleNode("descendant::RELEASE_VERSION").InnerText;
            }
        }

        /// <summary>
        /// Given GUID returns product name corresponding to that GUID from xml document passed
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static string GetProductNameFromGuid(XmlDocument xmlDoc, string guid)
        {
            // Returns an empty string when no BASE media has this GUID.
            string productName = string.Empty;
            string xpath = "//MEDIA[@TYPE='" + Constants.MEDIATYPE_BASE + "'][GUID='" + guid + "']";

            XmlNode node = xmlDoc.SelectSingleNode(xpath);

            if (null != node)
            {
                productName = node.SelectSingleNode("descendant::PRODUCT").InnerText;
            }
            return productName;
        }


        /// <summary>
        /// Returns true if details file is available in package.
        /// </summary>
        /// <param name="mediaNode"></param>
        /// <returns></returns>
        public static bool IsDetailsFileAvailable(XmlNode mediaNode)
        {
            bool isAvailable = false;
            
            XmlNode detailsFileNode = mediaNode.SelectSingleNode("descendant::DETAILSFILE");
            if (null != detailsFileNode)
            {
                string detailsFileName = detailsFileNode.InnerText;
                XmlNodeList fileNodeList = mediaNode.SelectNodes("descendant::file");

                if (!string.IsNullOrEmpty(detailsFileName))
                {
                    foreach (XmlNode fileNode in fileNodeList)
                    {
                        if (fileNode.InnerText.Equals(detailsFileName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            isAvailable = true;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (XmlNode fileNode in fileNodeList)
                    {
                        if (fileNode.InnerText.Equals(Constants.DETAILS_INFO_FILENAME, StringComparison.InvariantCultureIgnoreCase))
                        {
                            isAvailable = true;
                            break;
                        }
                    }
                }                
            }
            else
            {
                XmlNodeList fileNodeList = mediaNode.SelectNodes("descendant::file");
                foreach (XmlNode fileNode in fileNodeList)
                {
                    if (fileNode.InnerText.Equals(Constants.DETAILS_INFO_FILENAME, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isAvailable = true;
                        break;
                    }
                }
            }
            
            return isAvailable;
        }
    }
}
