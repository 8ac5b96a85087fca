/*
 * Holds one release row's data for a WPF view and raises PropertyChanged so bound controls
 * refresh, plus two comparers that order rows by version. The constructor fills most values
 * through the property setters, writes the rest straight to fields, and derives a combined
 * release-info string and an installed-version label. The comparers parse Version strings with
 * System.Version and, when parsing fails, fall back to a culture-sensitive string comparison,
 * ascending in one class and descending in the other.
 */
using System;
using System.Collections.Generic;
using Microsoft.CSharp.RuntimeBinder;
using System.ComponentModel;
using System.Windows;

namespace SyreRen
{
    /// <summary>
    /// Setters differ: Select, PackageName, DisplayName, Version, ReleaseDate, Size and GUID notify
    /// only on change; the status, category, visibility and ReleaseInfo setters notify on every
    /// assignment; InstallationGuide, UserMachineStatus, bInstallHotfixWithBase,
    /// InstallAfterDownload and InstallVersionInfo never notify.
    /// </summary>
    public class ReleaseDataItem : INotifyPropertyChanged
    {
        private bool select;
        private string packagename;
        private string displayname;
        private string version;
        private string releasDate;
        private string size;
        private string installStatus;
        private string downloadStatus;
        private string installedVersion;
        private string guid;
        private string installationGuide;
        private Visibility hyperlinkvisible;
        private ReleaseType mediaRelType;
        private string mediaCategory;
        private string mediaSubCategory;
        private string releaseInfo;
        private string userMachineStatus;
        private bool bInstHfWithBase;
        /// <summary>
        /// These public fields back the InstallAfterDownload and InstallVersionInfo properties, so
        /// writing either the field or the property changes the same value, and neither raises
        /// PropertyChanged.
        /// </summary>
        public bool bInstallAfterDownload;
        public string strInstallVersionInfo;


        public bool Select
        {
            get
            {
                return select;
            }

            set
            {
                // Assigning the value already held raises no event.
                if(select!=value)
                {
                    select = value;
                    OnPropertyChange("Select");
                }
            }
        }
        public string PackageName
        {
            get
            {
                return packagename;
            }

            set
            {
                if (packagename != value)
                {
                    packagename = value;
                    OnPropertyChange("PackageName");
                }
            }
        }
        public string DisplayName
        {
            get
            {
                return displayname;
            }

            set
            {
                if (displayname != value)
                {
                    displayname = value;
                    OnPropertyChange("DisplayName");
                }
            }
        }
        public string Version
        {
            get
            {
                return version;
            }

            set
            {
                if (version != value)
                {
                    version = value;
                    OnPropertyChange("Version");
                }
            }
        }
        public string ReleaseDate
        {
            get
            {
                return releasDate;
            }

            set
            {
                if (releasDate != value)
                {
                    releasDate = value;
                    OnPropertyChange("ReleaseDate");
                }
            }
        }
        public string Size
        {
            get
            {
                return size;
            }

            set
            {
                if (size != value)
                {
                    size = value;
                    OnPropertyChange("Size");
                }
            }
        }
        public string InstallStatus
        {
            get
            {
                return installStatus;
            }

            set
            {
                // Raises even when the value is unchanged, so reassigning the same status still
                // makes bindings re-read it.
                installStatus = value;
                OnPropertyChange("InstallStatus");
            }
        }
        
        public string DownloadStatus
        {
            get
            {
                return downloadStatus;
            }

            set
            {
                downloadStatus = value;
                OnPropertyChange("DownloadStatus");
            }
        }
        public string InstalledVersion
        {
            get
            {
                return installedVersion;
            }

            set
            {
                installedVersion = value;
                OnPropertyChange("InstalledVersion");
            }
        }


        public string GUID
        {
            get
            {
                return guid;
            }

            set
            {
                if (guid != value)
                {
                    guid = value;
                    OnPropertyChange("GUID");
                }
            }
        }

        public string InstallationGuide
        {
            get
            {
                return installationGuide;
            }

            set
            {
                // Stored without notification, so a binding to InstallationGuide keeps showing its
                // first value.
                if (installationGuide != value)
                {
                    installationGuide = value;
                }
            }
        }
        public Visibility HyperlinkVisibility
        {
            get
            {
                return hyperlinkvisible;
            }

            set
            {
                hyperlinkvisible = value;
                OnPropertyChange("HyperlinkVisibility");
            }
        }

        public ReleaseType MediaReleaseType
        {
            get
            {
                return mediaRelType;
            }

            set
            {
                mediaRelType = value;
                OnPropertyChange("MediaReleaseType");
            }
        }

        public string MediaCategory
        {
            get
            {
                return mediaCategory;
            }

            set
            {
                mediaCategory = value;
                OnPropertyChange("MediaCategory");
            }
        }

        public string MediaSubCategory
        {
            get
            {
                return mediaSubCategory;
            }

            set
            {
                mediaSubCategory = value;
                OnPropertyChange("MediaSubCategory");
            }
        }

        public string ReleaseInfo
        {
            get
            {
                return releaseInfo;
            }

            set
            {
                // Only the constructor builds this from version, size and date; later changes to
                // those properties do not rebuild it.
                releaseInfo = value;
                OnPropertyChange("ReleaseInfo");
            }
        }

        public string UserMachineStatus
        {
            get
            {
                return userMachineStatus;
            }

            set
            {
                // No event fires here, and none fires for InstallHyperLinkEnabled, which is
                // derived from this value.
                userMachineStatus = value;
            }
        }

        public bool InstallHyperLinkEnabled
        {
            get
            {
                // String == compares ordinally and case-sensitively; null or any value other than
                // the two status constants gives false.
                if (UserMachineStatus == Constants.Status_get || UserMachineStatus == Constants.Status_update)
                    return true;
                else
                    return false;               
                
            }
        }

        public bool bInstallHotfixWithBase
        {
            get
            {
                return bInstHfWithBase;
            }

            set
            {
                bInstHfWithBase = value;
            }
        }

        public bool InstallAfterDownload
        {
            get
            {
                return bInstallAfterDownload;
            }

            set
            {
                bInstallAfterDownload = value;
            }
        }

        public string InstallVersionInfo
        {
            get
            {
                return strInstallVersionInfo;
            }

            set
            {
                strInstallVersionInfo = value;
            }
        }

        /// <summary>
        /// PropertyChanged has no subscribers during construction, so the notifications from the
        /// setters called here do nothing.
        /// </summary>
        public ReleaseDataItem(bool select, string packagename, string displayname, string version, string releaseDate, string size, string argGuid, Visibility argHyperlinkVisible, ReleaseType argRelType, string argCategory, string argSubCategory, string argInstallStatus, string argDownloadStatus, string argInstalledVersion,string InstallationGuide)
        {
            Select = select;
            PackageName = packagename;
            DisplayName = displayname;
            Version = version;
            ReleaseDate = releaseDate;
            Size = size;
            GUID = argGuid;
            // These four are written straight to their fields, so no PropertyChanged call is made
            // for them.
            this.hyperlinkvisible = argHyperlinkVisible;
            this.mediaRelType = argRelType;
            this.mediaCategory = argCategory;
            this.mediaSubCategory = argSubCategory;
            // For example, Version "2.1", Size "40 MB" and an empty date give "2.1 / 40 MB / "; a
            // null part joins as empty text.
            this.releaseInfo = this.version + " / " + this.size + " / " + this.releasDate;
            DownloadStatus = argDownloadStatus;
            InstallStatus = argInstallStatus;
            InstalledVersion = argInstalledVersion;
            this.InstallationGuide = InstallationGuide;
            
            // Hot fix should not install with base, if the hotfix is selected directly from the list
            this.bInstHfWithBase = false;
            // Download does not trigger an install unless a caller sets this afterwards.
            this.bInstallAfterDownload = false;

            // InstalledVersion "3.0" gives "Installed Version : 3.0"; a null or empty version is
            // replaced by the not-installed status text below.
            this.strInstallVersionInfo = "Installed Version : " + this.InstalledVersion;

            if (string.IsNullOrEmpty(this.InstalledVersion))
            {
                this.strInstallVersionInfo = Constants.STATUS_NOTINSTALLED;
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers nothing happens; otherwise each handler gets this item as sender and
        /// the property name.
        /// </summary>
        private void OnPropertyChange(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class VersionComparer : IComparer<ReleaseDataItem>
    {
        /// <summary>
        /// Sorts ascending; a non-null item returns -1 against a null one, so null items sort after
        /// all others, and two nulls compare equal.
        /// </summary>
        public int Compare(ReleaseDataItem first, ReleaseDataItem second)
        {
            try
            {
                if (first != null && second != null)
                {
                    // System.Version compares component by component, so "1.10" sorts after "1.9";
                    // a null string throws ArgumentNullException, a single component such as "5"
                    // throws ArgumentException, and non-numeric text throws FormatException, all
                    // caught below.
                    Version firstVersion = new Version(first.Version);
                    Version secondVersion = new Version(second.Version);
                    return firstVersion.CompareTo(secondVersion);
                }
                else
                {
                    if (first == null && second == null)
                        return 0;
                    else if (first != null)
                        return -1;
                    else
                        return 1;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                // If either version fails to parse, both are compared as strings instead; "1.10"
                // then sorts before "1.9" because '1' comes before '9' at the third character.
                Logger.WriteToLog("VersionComparer: " + e.Message);
                if (first != null && second != null)
                {
                    return string.Compare(first.Version, second.Version);
                }
                else
                {
                    if (first == null && second == null)
                        return 0;
                    else if (first != null)
                        return -1;
                    else
                        return 1;
                }
            }
        }
    }

    /// <summary>
    /// Reverses the ascending order: for "2.0" against "1.5" the first version is larger, so -1
    /// puts it first.
    /// </summary>
    public class VersionComparerDesc : IComparer<ReleaseDataItem>
    {
        public int Compare(ReleaseDataItem first, ReleaseDataItem second)
        {
            try
            {
                Version firstVersion = new Version(first.Version);
                Version secondVersion = new Version(second.Version);

                if (firstVersion.CompareTo(secondVersion) > 0)
                {
                    return -1;
                }
                else if (firstVersion.CompareTo(secondVersion) < 0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                // The fallback reverses the culture-sensitive string comparison in the same way,
                // so "1.9" comes before "1.10" here.
                Logger.WriteToLog("VersionComparerDesc: " + e.Message);
                if (string.Compare(first.Version, second.Version) > 0)
                {
                    return -1;
                }
                else if (string.Compare(first.Version, second.Version) < 0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
