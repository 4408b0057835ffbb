using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{    
    /// <summary>
    /// <p>
    /// <see cref="CommandGroup"/> class with group for <see cref="Reference"/> details.
    /// </p>
    /// </summary>
    public abstract class LocationsCommand : CommandGroupWithoutFeedback
    {
        /// <summary>
        /// Gets or sets a value indicating if has to allow navigation on location list.
        /// </summary>
        /// <value><c>true</c> if navigation is allowed; otherwise, <c>false</c>.</value>
        protected bool AllowNavigation { get; set; }
        
        /// <summary>
        /// <see cref="Command.Initialize"/>
        /// </summary>
        public override void Initialize()
        {
            // AllowNavigation is set before base.Initialize so that subclasses can change it after
            // calling this method.
            AllowNavigation = true;
            base.Initialize();
            DisplayName = Strings.LocationsExplorer;
            IconResourceKey = "IxTwsxListxLocations";
            IsEnabled = true;
        }

        /// <summary>
        /// <see cref="Command.CanExecute"/>
        /// </summary>
        /// <returns>
        /// <c>true</c> if can execute this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            // This always returns true, so the group opens even when the location query returns
            // nothing.
            return true;
        }

        /// <summary>
        /// <see cref="CommandGroup.PopulateGroup"/>
        /// </summary>
        public override void PopulateGroup()
        {
            IBaseTemplateProvider dataProvider = (IBaseTemplateProvider)Target;           
            var domain = dataProvider.Context.ViewFrame.DomainObjectService;
            var query = new GetBaseTemplateLocations {Target = dataProvider.GetTargetBaseTemplate()};
            // A query that fails or returns another result type leaves the group empty, and no
            // error is shown.
            var resultObject = domain.ExecuteQuery(query).Result as ResultObject<IEnumerable<Reference>>;

            if (resultObject != null && resultObject.IsSuccess)
            {
                // The entry for the current target's own location is disabled, so it cannot
                // navigate to itself; when AllowNavigation is false, every entry is disabled.
                foreach (var command in resultObject.Result.Select(reference => new LocationCommand(reference) {DisplayName = Helper.GetFullNameLocation(reference.Parent), Target = Target, IsEnabled = AllowNavigation && !((JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IViewModel)Target).Model.Equals(reference)}))
                {
                    InnerCommands.Add(command);
                }
            }                   
        }          
    }

    /// <summary>
    /// Class to represent a Locationcommand.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The coupling is due to a framework behavior")]
    public class LocationCommand : Command
    {       
        /// <summary>
        /// The Reference, used to save the delegate to be summoned when the command is executing.
        /// </summary>        
        private readonly Reference reference;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LocationCommand" /> class.
        /// </summary>
        /// <param name="reference">Reference pointing to a location.</param>
        public LocationCommand(Reference reference)
        {
            this.reference = reference;
        }

        /// <summary>
        /// <see cref="Command.Initialize"/>
        /// </summary>
        public override void Initialize()
        {
            // The display name and enabled state are set by the creating group, not here.
            IconResourceKey = "IxTwsxLocation";
        }

        /// <summary>
        /// <see cref="Command.CanExecute"/>
        /// </summary>
        /// <returns>
        /// If the command can be executed, returns true, otherwise returns false.
        /// </returns>
        public override bool CanExecute()
        {
            // CanExecute follows the IsEnabled value set by the group, so disabled locations
            // cannot be run.
            return IsEnabled;
        }

        /// <summary>
        /// <see cref="AbstractCommand.Handle"/>
        /// </summary>        
        protected override void Handle()
        {

            // Navigation goes to the reference captured when this entry was created.
            Context.Navigate(reference);            
        }         
    }  
}
