/*
 * Extends a property grid so that, once loaded, it adjusts two of its property definitions, found
 * by their localized display names. The password-protection entry moves into the group named by
 * GroupName and is shown only when ShowEnforceSecurity is true. The TCP port entry moves into the
 * supervision group and is shown only when ShowTcpListeningPort is true and the installed product
 * is not the lite one. The three dependency properties are read just once, at Loaded, and have no
 * change callbacks, so later changes to them do not affect the grid.
 */
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class StationNodePropertyGrid : BasePropertyGrid
    {
        public bool ShowTcpListeningPort
        {
            get { return (bool)GetValue(ShowTcpListeningPortProperty); }
            set { SetValue(ShowTcpListeningPortProperty, value); }
        }

        public bool ShowEnforceSecurity
        {
            get { return (bool)GetValue(ShowEnforceSecurityProperty); }
            set { SetValue(ShowEnforceSecurityProperty, value); }
        }

        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }
        public StationNodePropertyGrid()
        {
            // The work runs on Loaded rather than here, so values that markup sets after
            // construction are already in place when they are read.
            this.Loaded += OnStationNodePropertyGridLoaded;
        }

        private void OnStationNodePropertyGridLoaded(object sender, RoutedEventArgs e)
        {
            // First throws InvalidOperationException when no definition has this display name, so
            // the grid's definitions must include one that matches the current resource text.
            var enforceSecurityProperty = this.PropertyDefinitions.Where(property => property.DisplayName == TextResources.PasswordProtection).First();
            // GroupName defaults to null, so if it is left unset the entry gets a null group.
            enforceSecurityProperty.GroupName = this.GroupName;

            if (ShowEnforceSecurity)
            {
                enforceSecurityProperty.Visibility = Visibility.Visible;
            }
            else
            {
                enforceSecurityProperty.Visibility = Visibility.Collapsed;
            }

            var tcpListeningPortProperty = this.PropertyDefinitions.Where(property => property.DisplayName == TextResources.TcpPortDisplayName).First();
            tcpListeningPortProperty.GroupName = TextResources.SupervisionGroupName;
            // The lite product hides the port entry even when ShowTcpListeningPort is true.
            if (!ShowTcpListeningPort || BrandingResourceMapper.IsInstalledProductLite)
            {
                tcpListeningPortProperty.Visibility = Visibility.Collapsed;
            }
            else
            {
                tcpListeningPortProperty.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Both flags default to false, so both entries stay collapsed unless the flags are turned
        /// on.
        /// </summary>
        public static readonly DependencyProperty ShowEnforceSecurityProperty = DependencyProperty.Register("ShowEnforceSecurity", typeof(bool), typeof(StationNodePropertyGrid), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowTcpListeningPortProperty = DependencyProperty.Register("ShowTcpListeningPort", typeof(bool), typeof(StationNodePropertyGrid), new PropertyMetadata(false));
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register("GroupName", typeof(string), typeof(StationNodePropertyGrid), new PropertyMetadata(null));
    }
}
