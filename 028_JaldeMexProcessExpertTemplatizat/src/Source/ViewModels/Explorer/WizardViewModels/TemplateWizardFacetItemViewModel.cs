/*
 * Represents one facet entry on a template wizard page, with its type, identifier, version,
 * location and a selection flag. Identifier and Location are built from a base value:
 * UpdateIdentifier appends FacetExtension and UpdateLocation combines the base with FacetSubPath,
 * so both suffix properties must be set before these calls. Selection and identifier changes are
 * announced through events, and instances sort by their parent page's TabNumber.
 */
using System;
using System.IO;
using System.Linq.Expressions;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Explorer.WizardViewModels
{
  public class TemplateWizardFacetItemViewModel : InteractiveViewModelBase, IComparable<TemplateWizardFacetItemViewModel>
  {
        #region privates Data

        private string _type;
        private string _identifier;
        private string _version;
        private string _location;
        /// <summary>
        /// Facets start selected, and because this value is set on the field no event fires for it.
        /// </summary>
        private bool _isSelected = true;

        #endregion

        #region delegates

        #region SelectedChangedEvent

        public delegate void SelectedChangedEvent(object sender, bool isSelected);

        #endregion

        #endregion

        #region public Events

        #region FacetSelectionChanged

        public event SelectedChangedEvent FacetSelectionChanged;

        #endregion

        #region FacetIdentifierChanged

        public event EventHandler FacetIdentifierChanged;

        #endregion

        #endregion

        #region public Properties

        public TemplateWizardPageBaseViewModel ParentPage { get; private set; }

        #region IsFacetSelected

        public bool IsFacetSelected
    {
      get { return _isSelected; }
      set
      {
        // Unlike the string properties, this setter raises change notification and
        // FacetSelectionChanged on every assignment, even when the value is unchanged.
        _isSelected = value;

        RaiseViewModelPropertyChanged(() => IsFacetSelected);

        if (FacetSelectionChanged != null)
        {
          FacetSelectionChanged(this, _isSelected);
        }
      }
    }

    #endregion

        #region Type

        [RaisePropertyChanged]
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Notification fires only on an actual change, so assigning the same value again
                // raises nothing.
                if (_type != value)
                {
                    _type = value;
                    RaiseViewModelPropertyChanged("Type");
                }
            }
        }

        #endregion

        #region Identifier

    [RaisePropertyChanged]
    public string Identifier
    {
      get
      {
        return _identifier;
      }
      set
      {
        if (_identifier != value)
        {
          _identifier = value;
          RaiseViewModelPropertyChanged("Identifier");
        }
      }
    }

    #endregion

        #region Version

    [RaisePropertyChanged]
    public string Version
    {
      get
      {
        return _version;
      }
      set
      {
        if (_version != value)
        {
          _version = value;
          RaiseViewModelPropertyChanged("Version");
        }
      }
    }

        #endregion

        #region Location

    [RaisePropertyChanged]
    public string Location
    {
      get
      {
        return _location;
      }
      set
      {
        if (_location != value)
        {
          _location = value;
          RaiseViewModelPropertyChanged("Location");
        }
      }
    }

        #endregion

        #region FacetSubPath

    public string FacetSubPath { get; set; }

        #endregion

        #region FacetExtension

    public string FacetExtension { get; set; }

    #endregion

    #endregion

    #region constructors

    public TemplateWizardFacetItemViewModel(TemplateWizardPageBaseViewModel parentPage, IViewFrame frame)
      : base(frame)
    {
      ParentPage = parentPage;
    }

    #endregion

    #region public Methods

    public void UpdateIdentifier(string baseIdentifier)
    {
      // For base "Report" and FacetExtension ".xml" the Identifier becomes "Report.xml".
      // FacetIdentifierChanged is raised with null args on every call, even when the identifier is
      // unchanged.
      Identifier = baseIdentifier + FacetExtension;

      if (FacetIdentifierChanged != null)
      {
        FacetIdentifierChanged(this, null);
      }
    }

    public void UpdateLocation(string baseLocation)
    {
      // Path.Combine throws if FacetSubPath is null, and an absolute FacetSubPath replaces
      // baseLocation entirely.
      Location = Path.Combine(baseLocation, FacetSubPath);
    }

    #endregion

    #region IComparable

    public int CompareTo(TemplateWizardFacetItemViewModel other)
    {
      // The same reference compares equal, and any instance sorts after null.
      if (this == other)
      {
        return 0;
      }
      if (other == null)
      {
        return 1;
      }

      // Only the page's TabNumber is compared, so facets on the same page compare equal. A null
      // ParentPage on either side throws.
      return this.ParentPage.TabNumber.CompareTo(other.ParentPage.TabNumber);
    }

    #endregion
  }
}
