/*
 * Holds one row of an update-package list for data binding. Each string and bool setter stores a
 * new value and raises PropertyChanged with the property's name only when the value differs, so a
 * bound view refreshes just that cell. The constructor assigns every value through those setters
 * except the hyperlink visibility, which goes straight into its backing field.
 */
using System.Windows;
using System.ComponentModel;

namespace SyreRen
{
  public class UpdateDataItem:INotifyPropertyChanged
  {
    private bool select;
    public bool Select
    {
      get { return select; }
      set
      {
        // Skipping equal values keeps repeated assignments from firing redundant events; string
        // comparison here is by value, so an identical new string counts as unchanged.
        if (select != value)
        {
          select = value;
          OnPropertyChange("Select");
        }
      }
    }

    private string packagename;
    public string PackageName
    {
      get { return packagename; }
      set
      {
        if (packagename != value)
        {
          packagename = value;
          OnPropertyChange("PackageName");
        }
      }
    }

    private string version;
    public string ReleaseVersion
    {
      get { return version; }
      set
      {
        if (version != value)
        {
          version = value;
          OnPropertyChange("ReleaseVersion");
        }
      }
    }

    private string releasDate;
    public string ReleaseDate
    {
      get { return releasDate; }
      set
      {
        if (releasDate != value)
        {
          releasDate = value;
          OnPropertyChange("ReleaseDate");
        }
      }
    }

    private string size;
    public string Size
    {
      get { return size; }
      set
      {
        if (size != value)
        {
          size = value;
          OnPropertyChange("Size");
        }
      }
    }

    private string instalstatus;
    public string InstallationStatus
    {
      get { return instalstatus; }
      set
      {
        if (instalstatus != value)
        {
          instalstatus = value;
          OnPropertyChange("InstallationStatus");
        }
      }
    }

    private string details;
    public string Details
    {
      get { return details; }
      set
      {
        if (details != value)
        {
          details = value;
          OnPropertyChange("Details");
        }
      }
    }

    private string strGuid;
    public string Guid
    {
      get { return strGuid; }
      set
      {
        if (strGuid != value)
        {
          strGuid = value;
          OnPropertyChange("Guid");
        }
      }
    }



    private Visibility updateHyperlinkvisible;
    public Visibility UpdateHyperlinkVisibility
    {
      get { return updateHyperlinkvisible; }
      set
      {

        // Unlike the other setters, this one has no equality check and raises the event on every
        // assignment, even with the same value.
        updateHyperlinkvisible = value;
        OnPropertyChange("UpdateHyperlinkVisibility");
      }
    }
    
    public event PropertyChangedEventHandler PropertyChanged;


    public UpdateDataItem(bool select, string packagename, string releaseVersion, string releaseDate, string size, string installationStatus, string details, string argGuid, Visibility argHyperlinkVisible)
    {
      Select = select;
      PackageName = packagename;
      ReleaseVersion = releaseVersion;
      ReleaseDate = releaseDate;
      Size = size;
      InstallationStatus = installationStatus;
      Details = details;
      Guid = argGuid;
      // Writing the field rather than the property means no change event is raised for this value;
      // no handler can be subscribed while the constructor runs anyway.
      updateHyperlinkvisible = argHyperlinkVisible;
    }

    private void OnPropertyChange(string propertyName)
    {
      // With no subscribers the event field is null, so raising is skipped.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
