using System;
using System.Linq;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Globalization;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    /// <summary>
    /// Description of ViewModelToFullPathConverter.
    /// </summary>
    public class ViewModelToFullPathConverter : IMultiValueConverter
    {
        #region Methods
        /// <summary>
        /// Converts Source and destionation Connector view model full path Item
        /// </summary>
        /// <param name="value">DataContext of Edit type textbox</param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">Assign to textbox Text</param>
        /// <param name="culture">Cultrue info</param>
        /// <returns>string of Connector and Destionation full path.</returns>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty path is returned whenever any input is missing.
            string pathString = string.Empty;

            var viewModel = value[0] as ViewModelBase;
            var connectorViewModel = value[1] as GraphConnectorViewModel;

            // value is null in validation stage
            if (viewModel == null || parameter == null || connectorViewModel == null)
            {
                // intial condition
                pathString = string.Empty;
            }
            else
            {
                // gets the model from its view model
                var viewModelHas = viewModel.Model;
                // The identifier is taken from the typed view model, which may differ from the
                // last segment of the model's full identifier.
                var identifier = GetIdentifier(viewModel);
                pathString = Helper.GetFullIdentifier(viewModelHas, (IIdentifiable)viewModelHas);
                var indexOfText = pathString.LastIndexOf(@"\");
                // Only the text after the final backslash is replaced. For example, "A\B\old" with
                // identifier "new" becomes "A\B\new". A path without a backslash, or one starting
                // with it, is kept as is.
                if (indexOfText > 0 && pathString.Substring(indexOfText + 1) != identifier)
                {
                    pathString = string.Format("{0}{1}", pathString.Substring(0, indexOfText + 1), identifier);
                }

                // check the parameter to assign the path to connector
                if (parameter.ToString() == "SourceConnector")
                {
                    // The converter writes the computed path back onto the connector, so
                    // evaluating it changes view-model state that TextToWidthConverter later
                    // measures.
                    connectorViewModel.SourceFullPath = pathString;
                }
                else
                {
                    connectorViewModel.DestinationFullPath = pathString;
                }

                // Parent must be set on the connector before this binding evaluates.
                var bindings = connectorViewModel.Parent.ConnectorGroupBindings;

                // checks the path matches is already in list then it delete that bindings
                var binding = bindings.Where(x => IsPathMatch(x, connectorViewModel));

                // remove the bindings so as to add a new connector
                if (binding.Count() == 1)
                {
                    // The match is replaced only when exactly one binding matches. Removing it and
                    // adding the current connector moves that connector to the end of the list.
                    // With no match or several matches the list is left alone.
                    bindings.Remove(binding.First());
                    bindings.Add(connectorViewModel);
                }
            }

            return pathString;
        }

        /// <summary>
        /// Check if source and destination path are both same
        /// </summary>
        /// <param name="a">First Connector</param>
        /// <param name="b">Second connector</param>
        /// <returns>true or false</returns>
        private bool IsPathMatch(GraphConnectorViewModel a, GraphConnectorViewModel b)
        {
            // Both endpoints must be equal; plain string equality is case-sensitive.
            return a.SourceFullPath == b.SourceFullPath && a.DestinationFullPath == b.DestinationFullPath;
        }

        /// <summary>
        /// Get the identifier of the text
        /// </summary>
        /// <param name="viewModel">View model drag from tree</param>
        /// <returns>return the identifier</returns>
        private string GetIdentifier(ViewModelBase viewModel)
        {
            var modelType = viewModel.Model;
            string identifier = string.Empty;

            // get the identifier on the basis of the drag from the model type
            if (modelType is Parameter)
            {
                // Each branch casts with as, so a view model whose type does not fit its model
                // makes the Identifier access throw.
                identifier = (viewModel as GraphParameterViewModel).Identifier;
            }
            else if (modelType is ExtendedPort)
            {
                identifier = (viewModel as GraphExtendedPortViewModel).Identifier;
            }
            else
            {
                // Every model that is neither a Parameter nor an ExtendedPort is treated as a
                // member.
                identifier = (viewModel as GraphMemberViewModel).Identifier;
            }

            return identifier;
        }

        /// <summary>
        /// counter part of the convert method
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
