namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// How contextual help was asked for.
    /// </summary>
    public enum ContextualHelpInvokeContext
    {
        KeyEvent,
        MouseEvent,
        Toolbar,
        MultiSelection,
        Click,
        ContextMenu,
        HelpToolbar = Toolbar
    }

    /// <summary>
    /// An element the user can ask contextual help about.
    /// </summary>
    public interface IContextualHelpItem
    {
        /// <summary>
        /// The object matched with HelpContext.Item.
        /// </summary>
        object GetTarget();
    }

    /// <summary>
    /// Answers contextual help requests for the items it shows.
    /// </summary>
    public interface IContextualHelpProvider
    {
        bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext);

        HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext);
    }

    /// <summary>
    /// A view model that shows a busy indicator while it works.
    /// </summary>
    public interface IBusyIndicator
    {
        bool IsBusy { get; set; }

        /// <summary>
        /// Hides the busy indicator while IsBusy stays set (e.g. while a dialog is shown).
        /// </summary>
        void SuspendBusyIndicator();

        void ResumeBusyIndicator();
    }

    /// <summary>
    /// Extra state handed to a view model factory when it creates a view model.
    /// </summary>
    public interface IExtraConstructionStateInfo
    {
    }
}
