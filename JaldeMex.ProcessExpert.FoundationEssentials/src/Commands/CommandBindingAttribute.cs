using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    /// <summary>
    /// Binds a command class to the type of target it applies to, the triggers that start it and
    /// the environments it is offered in; the client looks these up when it builds its menus.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class CommandBindingAttribute : Attribute
    {
        /// <summary>
        /// Binding whose triggers and environments are given by ApplicableTriggers and ApplicableEnvironments.
        /// </summary>
        public CommandBindingAttribute(Type targetType)
            : this(targetType, CommandTriggers.None, CommandInvokingEnvironments.All, null, true)
        {
        }

        public CommandBindingAttribute(Type targetType, CommandTriggers triggers)
            : this(targetType, triggers, CommandInvokingEnvironments.All, null, true)
        {
        }

        public CommandBindingAttribute(Type targetType, CommandTriggers triggers, CommandInvokingEnvironments environments)
            : this(targetType, triggers, environments, null, true)
        {
        }

        public CommandBindingAttribute(Type targetType, CommandTriggers triggers, CommandInvokingEnvironments environments, string category)
            : this(targetType, triggers, environments, category, true)
        {
        }

        public CommandBindingAttribute(Type targetType, CommandTriggers triggers, CommandInvokingEnvironments environments, string category, bool requireWrite)
        {
            this.TargetType = targetType;
            this.Triggers = triggers;
            this.Environments = environments;
            this.Category = category;
            this.RequireWrite = requireWrite;
        }

        public Type TargetType { get; private set; }

        public CommandTriggers Triggers { get; private set; }

        public CommandInvokingEnvironments Environments { get; private set; }

        public CommandTriggers ApplicableTriggers
        {
            get { return this.Triggers; }
            set { this.Triggers = value; }
        }

        public CommandInvokingEnvironments ApplicableEnvironments
        {
            get { return this.Environments; }
            set { this.Environments = value; }
        }

        public string BehaviorSelectionHint { get; set; }

        public string Category { get; private set; }

        public bool RequireWrite { get; private set; }

        public int DisplayCategory { get; set; }

        public int DisplayOrder { get; set; }

        public string SharedBehaviorGroup { get; set; }

        /// <summary>
        /// True when this binding offers its command for the target under the trigger and environment.
        /// </summary>
        public bool Matches(object target, CommandTriggers trigger, CommandInvokingEnvironments environment)
        {
            return target != null && this.TargetType.IsInstanceOfType(target)
                && (this.Triggers & trigger) != 0
                && (this.Environments & environment) != 0;
        }
    }

    [Flags]
    public enum CommandTriggers : long
    {
        None = 0,
        ContextMenu = 1L << 0,
        ApplicationCommandMenu = 1L << 1,
        DragDrop = 1L << 2,
        FacetDrop = 1L << 3,
        IsMoveValid = 1L << 4,
        Menu = 1L << 5,
        ObjectCreation = 1L << 6,
        PostDelete = 1L << 7,
        PostReorder = 1L << 8,
        PropertyChanged = 1L << 9,
        RightClick = 1L << 10,
        Keyboard = 1L << 11,
        UserInvoke = 1L << 12,
        AllowUser = 1L << 13,
        Double = 1L << 14,
        DoubleClick = 1L << 15,
        HandleClick = 1L << 16,
        KeyInput = 1L << 17,
        OnInvokeSync = 1L << 18,
        SingleClick = 1L << 19,
        KeyboardCombination = 1L << 20,
        HandleDoubleClick = 1L << 21,
        DragAndDrop = 1L << 22,
        OnUpdateAsync = 1L << 23,
        All = ~0L
    }

    [Flags]
    public enum CommandInvokingEnvironments : long
    {
        None = 0,
        Client = 1L << 0,
        Server = 1L << 1,
        ClientAndServer = Client | Server,
        Design = 1L << 2,
        DesignerCatalog = 1L << 3,
        Explorer = 1L << 4,
        NavigationControl = 1L << 5,
        NavigationPane = 1L << 6,
        PanelContext = 1L << 7,
        ResourceFunction = 1L << 8,
        STUDIO = 1L << 9,
        WorkspaceControl = 1L << 10,
        Desktop = 1L << 11,
        ContextMenu = 1L << 12,
        Context = 1L << 13,
        ProcessModeOnly = 1L << 14,
        AnyNetworkLocation = 1L << 15,
        UserInterface = 1L << 16,
        All = ~0L
    }
}
