/*
 * Holds one package row with selection, name, version, release date, size, status, details, update
 * status, ID and link visibility, ready for data binding. Every setter stores the new value and
 * raises PropertyChanged with the property's name, so bound views refresh that one column. All
 * setters except HyperlinkVisibility do this only when the value actually changes. The constructor
 * fills most values through these setters, but it writes the link visibility directly to its
 * field.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace SyreRen
{
    public class BaseDataItem : INotifyPropertyChanged
    {
        bool select;
        string packagename;
        string version;
        string releasDate;
        string size;
        string status;
        string details;
        string updateStatus;
        string guid;
        Visibility hyperlinkvisible;

        public bool Select
        {
            get { return select; }
            set
            {
                // Strings are compared by value, so assigning an equal string raises no event and
                // causes no needless refresh.
                if (this.select != value)
                {
                    this.select = value;
                    this.OnPropertyChange("Select");
                }
            }
        }

        public string PackageName
        {
            get { return packagename; }
            set
            {
                if (this.packagename != value)
                {
                    this.packagename = value;
                    this.OnPropertyChange("PackageName");
                }
            }
        }

        public string Version
        {
            get { return this.version; }
            set
            {
                if (this.version != value)
                {
                    this.version = value;
                    this.OnPropertyChange("Version");
                }
            }
        }

        public string ReleaseDate
        {
            get { return this.releasDate; }
            set 
            {
                if (this.releasDate != value)
                {
                    this.releasDate = value;
                    this.OnPropertyChange("ReleaseDate");
                }
            }
        }

        public string Size
        {
            get { return this.size; }
            set 
            {
                if (this.size != value)
                {
                    this.size = value;
                    this.OnPropertyChange("Size");
                }
            }
        }

        public string Status
        {
            get { return this.status; }
            set 
            {
                if (this.status != value)
                {
                    this.status = value;
                    this.OnPropertyChange("Status");
                }
            }
        }

        public string Details
        {
            get { return this.details; }
            set
            {
                if (this.details != value)
                {
                    this.details = value;
                    this.OnPropertyChange("Details");
                }
            }
        }

        public string UpdateStatus
        {
            get { return this.updateStatus; }
            set
            {
                if (this.updateStatus != value)
                {
                    this.updateStatus = value;
                    this.OnPropertyChange("UpdateStatus");
                }
            }
        }

        public string GUID
        {
            get { return guid; }
            set
            {
                if (this.guid != value)
                {
                    this.guid = value;
                    this.OnPropertyChange("GUID");
                }
            }
        }

        public Visibility HyperlinkVisibility
        {
            get { return this.hyperlinkvisible; }
            set
            {
                // Unlike the other setters there is no equality check, so assigning the same
                // visibility still raises PropertyChanged.
                this.hyperlinkvisible = value;
                this.OnPropertyChange("HyperlinkVisibility");
            }
        }

        public BaseDataItem(bool select, string packagename, string version, string releaseDate,
            string size, string status,string details, string argUpdateStatus, string argGuid,Visibility argHyperlinkVisible)
        {
            // These go through the setters, but a new object has no subscribers yet, so the events
            // raised here reach no handler.
            this.Select = select;
            this.PackageName = packagename;
            this.Version = version;
            this.ReleaseDate = releaseDate;
            this.Size = size;
            this.Status = status;
            this.Details = details;
            this.UpdateStatus = argUpdateStatus;
            this.GUID = argGuid;
            // Assigned to the field directly, so no PropertyChanged is raised for it during
            // construction.
            this.hyperlinkvisible = argHyperlinkVisible;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChange(string propertyName)
        {
            // PropertyChanged is null when nothing has subscribed, and the check avoids invoking a
            // null delegate.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this,new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
