/*
 * Holds the description of one media download request: its name, version and type, where it is
 * saved, the files to fetch with their checksums, the total size, the user's confirmation response
 * and the install options. The constructor fills every field and takes its own copy of the file
 * list. The controller matches requests by name, type and version through these properties when
 * deciding whether a new one duplicates a queued or paused media.
 */
using System;
using System.Collections.Generic;
using SyreRen;
namespace SyreRen
{
    public class MediaInfo
    {
        /// <summary>
        /// The constructor fills this with a copy of the list it is given, but the URLS setter
        /// stores whatever list is assigned, as is.
        /// </summary>
        List<FileUrlAndChecksum> fileurlsAndChecksums;
        long totalBytesToBeDownloaded;
        string mediaDownloadLocation;
        string mediaName;
        string mediaVersion;
        string mediaType;
        string mediaPath;
        DateTime mediaStartTime;
        ConfirmationResponse userAction;
        bool bInstallAfterDownload;
        /// <summary>
        /// The only public field here; it gets its value from the constructor's optional parameter,
        /// which defaults to true.
        /// </summary>
        public bool bDownloadInUIMode;
        bool bInstallHotfixWithBase;
        public ConfirmationResponse USERACTION
        {
            get { return userAction; }
            set { userAction = value; }
        }
        public List<FileUrlAndChecksum> URLS
        {
            get
            {
                return fileurlsAndChecksums;
            }
            set
            {
                fileurlsAndChecksums = value;
            }
        }
        public long TOTALBYTESTOBEDOWNLOADED
        {
            get
            {
                return totalBytesToBeDownloaded;
            }
            set
            {
                totalBytesToBeDownloaded = value;
            }
        }
        public string MEDIADOWNLOADLOCATION
        {
            get
            {
                return mediaDownloadLocation;
            }
            set
            {
                mediaDownloadLocation = value;
            }
        }
        public string MEDIANAME
        {
            get
            {
                return mediaName;
            }
            set
            {
                mediaName = value;
            }
        }
        public string MEDIAVERSION
        {
            get
            {
                return mediaVersion;
            }
            set
            {
                mediaVersion = value;
            }
        }

        public string MEDIATYPE
        {
            get
            {
                return mediaType;
            }
            set
            {
                mediaType = value;
            }
        }

        public string MEDIAPATH
        {
            get
            {
                return mediaPath;
            }
            set
            {
                mediaPath = value;
            }
        }

        public DateTime MediaStartTime
        {
            get
            {
                return mediaStartTime;
            }
            set
            {
                mediaStartTime = value;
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

        public bool InstallHotfixWithBase
        {
            get
            {
                return bInstallHotfixWithBase;
            }
            set
            {
                bInstallHotfixWithBase = value;
            }
        }

        /// <summary>
        /// All values are stored as given; the total size is not checked against the file list.
        /// </summary>
        public MediaInfo(string MediaName,string mediaVersion,string mediaType,string downloadLocation,List<FileUrlAndChecksum> UrlsAndChecksums,long totalBytesToBeDownloadedPerMedia,ConfirmationResponse confResp, string argMediaPath, bool bArgInstallAfterDownload, bool bArgInstallHotfixWithBase,bool bDownloadInUIMode = true)
        {
            this.mediaName = MediaName;
            this.totalBytesToBeDownloaded = totalBytesToBeDownloadedPerMedia;
            this.mediaDownloadLocation = downloadLocation;
            this.mediaVersion = mediaVersion;
            this.mediaType = mediaType;
            this.userAction = confResp;
            this.mediaPath = argMediaPath;
            // Stamped with local time when the object is built, not when downloading begins; the
            // MediaStartTime setter can overwrite it.
            this.mediaStartTime = DateTime.Now;
            this.bInstallAfterDownload = bArgInstallAfterDownload;
            this.bInstallHotfixWithBase = bArgInstallHotfixWithBase;
            this.bDownloadInUIMode = bDownloadInUIMode;
            // Copies the entries into a new list, so later additions to or removals from the
            // caller's list don't change this one; the entries themselves are shared. A null list
            // throws when it is enumerated.
            this.fileurlsAndChecksums = new List<FileUrlAndChecksum>();
            foreach (FileUrlAndChecksum eachFileURLAndChecksum in UrlsAndChecksums)
            {
                fileurlsAndChecksums.Add(eachFileURLAndChecksum);
            }
        }
    }
}
