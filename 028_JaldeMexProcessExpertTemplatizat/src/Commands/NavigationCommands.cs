using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong> Represent the command navigation to the home of the navigation.</p>    
    /// <p><strong>Lifecycle.</strong> transient.</p>
    /// </summary>
    /// <seealso cref="Command" />
    [CommandBinding(typeof(INavigationViewModel), CommandTriggers.MenuOpen, CommandInvokingEnvironments.Wpf, "Tws.$MainMenu", DisplayCategory = 10, DisplayOrder = 00)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The coupling is due to a framework behavior")]
    public class NavigationHomeCommand : Command
    {
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            // With no owner, the label stays unset and only the icon is shown.
            var baseTemplate = Target.Owner;
            IconResourceKey = "IxTwsxHome";
            
            if (baseTemplate != null)
            {
                // The version text is formatted with the invariant culture, while the outer "go
                // to" text uses the current culture.
                DisplayName = AdditionalInfo = string.Format(CultureInfo.CurrentCulture, Strings.GoToArgument, string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, baseTemplate.Identifier, baseTemplate.Version));
            }     
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            // Visibility and enabled state come from separate calls, AllowHome and CanHome, so the
            // entry can be shown but disabled.
            return Target.CanHome();
        }

        /// <summary>
        /// Determines whether this instance is visible.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsVisibleCommand()
        {
            return Target.AllowHome();
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            Target.Home();
        }
    }

    /// <summary>
    /// <p><strong>Description.</strong> Represent the command navigation to the forward of the navigation.</p>    
    /// <p><strong>Lifecycle.</strong> transient.</p>
    /// </summary>
    /// <seealso cref="Command" />
    [CommandBinding(typeof(INavigationViewModel), CommandTriggers.MenuOpen, CommandInvokingEnvironments.Wpf, "Tws.$MainMenu", DisplayCategory = 40, DisplayOrder = 01)]
    public class NavigationForwardCommand : Command
    {
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            DisplayName = Strings.Forward;
            // The tooltip describes the forward target at the time the command is built.
            AdditionalInfo = string.Format(CultureInfo.CurrentCulture, Strings.GoToArgument, Target.GetForwardInformation());
            IconResourceKey = "IxTwsxForward";
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            return Target.CanForward();
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            Target.Forward();
        }
    }

    /// <summary>
    /// <p><strong>Description.</strong> Represent the command navigation to the back of the navigation.</p>    
    /// <p><strong>Lifecycle.</strong> transient.</p>
    /// </summary>
    /// <seealso cref="Command" />
    [CommandBinding(typeof(INavigationViewModel), CommandTriggers.MenuOpen, CommandInvokingEnvironments.Wpf, "Tws.$MainMenu", DisplayCategory = 40, DisplayOrder = 00)]
    public class NavigationBackCommand : Command
    {
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            DisplayName = Strings.Back;
            // The tooltip describes the back target at the time the command is built; Back and
            // Forward share DisplayCategory 40, with Back first by DisplayOrder.
            AdditionalInfo = string.Format(CultureInfo.CurrentCulture, Strings.GoToArgument, Target.GetBackInformation());
            IconResourceKey = "IxTwsxBack";
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            return Target.CanBack();
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            Target.Back();
        }
    }
}
