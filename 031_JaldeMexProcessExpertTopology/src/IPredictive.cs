using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.IO;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Predictive Interface.
    /// </summary>
    public interface IPredictive
    {
        /// <summary>
        /// To Check whether Engine Stop is required or not.
        /// </summary>
        bool IsControllerStopRequired
        {
            // Settable so the predictive session can record that the engine must stop before
            // changes are applied.
            get;
            // Cleared again through ResetPredictiveSession together with the other session flags.
            set;
        }

        /// <summary>
        /// To Check whether Predictive mode is on or not.
        /// </summary>
        bool IsPredictiveModeOn
        {
            // Settable flag; callers should check CanStartPredictiveMode before switching this on,
            // since that property reports controller support.
            get;
            // Setting it does not by itself start anything on the controller through this
            // contract.
            set;
        }

        /// <summary>
        /// To reset the prdictive session state of contoller.
        /// </summary>
        void ResetPredictiveSession();

        /// <summary>
        /// Property to indicate if controller supports predictive mode for runtime validation of
        /// single or multiple predictive control blocks.
        /// </summary>
        bool CanStartPredictiveMode
        {
            // Read-only because support is a property of the controller, not of the current
            // session.
            get;
        }

        /// <summary>
        /// To Check whether Configuration Changes are Done in Online Mode or not.
        /// </summary>
        bool IsConfigChangesInOnline
        {
            // Marks that online edits exist which still need saving back into the offline
            // configuration.
            get;
            // Settable so the flag can be cleared once the changes are saved.
            set;
        }

        /// <summary>
        /// To perform the actions on predictive engine post import.
        /// </summary>
        void PostImportPredictiveEngine();

        /// <summary>
        /// To Get the Configurable Xef File.
        /// </summary>
        /// <returns>Returns the Configurable Xef File.</returns>
        FileInfo GetConfigurableXefFile();
    }
}
