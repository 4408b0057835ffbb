using System.Collections.ObjectModel;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Explorer.WizardViewModels
{
  /// <summary>
  /// Builds one row in the composite wizard grid; rows nest through Children.
  /// </summary>
  public class CompositeItemViewModel : ViewModelBase
  {
    #region public Propeties

    /// <summary>
    /// Identifier such as the full template name or description name.
    /// </summary>
    public string Identifier { get; set; }

    public string ElementName { get; set; }

    public string Version { get; set; }

    /// <summary>
    /// Holds the display text of the choice, one of the strings in OptionalValues, not a bool.
    /// </summary>
    public string IsOptional { get; set; }

    /// <summary>
    /// Flag to hide the "IsOptioanl" column and it's value in the composite wiezard grid.
    /// </summary>
    public bool IsOptionalHidden { get; set; }

    public virtual ObservableCollection<string> OptionalValues { get; private set; }

    /// <summary>
    /// Child items for this composite .
    /// </summary>
    public virtual ObservableCollection<CompositeItemViewModel> Children { get; private set; }

    /// <summary>
    /// Icon path used in the wizard grid.
    /// </summary>
    public string IconResourceKey { get; set; }

    public string Location { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Flag which indicated if the user is allowed to edit the Description column.
    /// Default should be "false".
    /// </summary>
    public bool CanEditDescription { get; set; }

    #endregion

    #region constructor

    /// <remarks>
    /// 'resourceKey' cannot be "provided" for the Explorer view models since the default constructor is used.
    /// 'resourceKey' would be required for instantiation which results in compile-errors.
    /// </remarks>
    public CompositeItemViewModel(string resourceKey, IViewFrame frame)
      :base(frame)
    {
      // Fixed choices for the IsOptional column, taken from the localized Yes and No strings.
      this.OptionalValues = new ObservableCollection<string> { Strings.Yes, Strings.No };
      this.Children = new ObservableCollection<CompositeItemViewModel>();

      this.IconResourceKey = resourceKey;
    }

    #endregion
  }
}
