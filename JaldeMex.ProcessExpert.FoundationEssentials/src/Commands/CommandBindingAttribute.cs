/*
 * Declares which targets, triggers and environments a command class is bound to. A class can carry
 * several bindings, and its subclasses don't inherit them. Matches is the test: the target must be
 * an instance of the bound type or of a type derived from it, and the binding must share at least
 * one trigger bit and one environment bit with the request. Both enumerations are long flags in
 * which many synonym names share one bit, so a binding made with one name matches a request made
 * with any of its synonyms.
 */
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

        /// <summary>
        /// Offered in every environment, with no category and requiring write.
        /// </summary>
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

        /// <summary>
        /// Every other constructor ends here, and all of them pass true for requireWrite.
        /// </summary>
        public CommandBindingAttribute(Type targetType, CommandTriggers triggers, CommandInvokingEnvironments environments, string category, bool requireWrite)
        {
            this.TargetType = targetType;
            this.Triggers = triggers;
            this.Environments = environments;
            this.Category = category;
            this.RequireWrite = requireWrite;
        }

        /// <summary>
        /// Binding to the menu element named; designOnly offers the command in design alone.
        /// </summary>
        public CommandBindingAttribute(Type targetType, string elementName, bool designOnly)
            : this(targetType, CommandTriggers.Menu, designOnly ? CommandInvokingEnvironments.Design : CommandInvokingEnvironments.All, elementName, true)
        {
        }

        public Type TargetType { get; private set; }

        /// <summary>
        /// Publicly settable, unlike Environments, so it can be given directly as a named argument
        /// of the attribute.
        /// </summary>
        public CommandTriggers Triggers { get; set; }

        /// <summary>
        /// The setter is private, so named arguments set this value through InvokingEnvironment or
        /// ApplicableEnvironments. All three names read and write the same value.
        /// </summary>
        public CommandInvokingEnvironments Environments { get; private set; }

        /// <summary>
        /// The environments, as named arguments of the attribute give them.
        /// </summary>
        public CommandInvokingEnvironments InvokingEnvironment
        {
            get { return this.Environments; }
            set { this.Environments = value; }
        }

        /// <summary>
        /// The command group the command is shown in.
        /// </summary>
        public Type GroupType { get; set; }

        /// <summary>
        /// The menu segment the command is shown in.
        /// </summary>
        public string Segment { get; set; }

        /// <summary>
        /// Another name for Triggers; setting either one changes both.
        /// </summary>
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

        /// <summary>
        /// Like DisplayCategory, DisplayOrder and SharedBehaviorGroup below, it is only stored for
        /// readers of the attribute; nothing in this class reads it.
        /// </summary>
        public string BehaviorSelectionHint { get; set; }

        /// <summary>
        /// For the element-name constructor, this holds the menu element name.
        /// </summary>
        public string Category { get; private set; }

        /// <summary>
        /// True from every constructor except the one that takes requireWrite explicitly.
        /// </summary>
        public bool RequireWrite { get; private set; }

        public int DisplayCategory { get; set; }

        public int DisplayOrder { get; set; }

        public string SharedBehaviorGroup { get; set; }

        /// <summary>
        /// True when the command stays enabled whatever the target's state.
        /// </summary>
        public bool IsAlwaysEnabled { get; set; }

        /// <summary>
        /// True when this binding offers its command for the target under the trigger and environment.
        /// </summary>
        public bool Matches(object target, CommandTriggers trigger, CommandInvokingEnvironments environment)
        {
            // A null target never matches, and neither does a binding or a request whose triggers
            // or environments are None, because the AND is then zero. Example: a binding with
            // Triggers Menu matches a request for MenuItem, since both names are the same bit.
            return target != null && this.TargetType.IsInstanceOfType(target)
                && (this.Triggers & trigger) != 0
                && (this.Environments & environment) != 0;
        }
    }

    [Flags]
    public enum CommandTriggers : long
    {
        /// <summary>
        /// A binding made with the one-argument constructor starts with None, so Matches rejects it
        /// until ApplicableTriggers is set.
        /// </summary>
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
        // Triggers the work areas name; synonyms share the value of the trigger they name.
        Toolbar = 1L << 24,
        Click = 1L << 25,
        ViewMenu = 1L << 26,
        Enter = 1L << 27,
        Default = 1L << 28,
        Explorer = 1L << 29,
        Control = 1L << 30,
        SecondaryLeftClick = 1L << 31,
        Programmatic = 1L << 32,
        Move = 1L << 33,
        Editor = 1L << 34,
        Provide = 1L << 35,
        /// <summary>
        /// Synonyms add no bits: ToolBar, Ribbon and Toolbar are one trigger, and Matches cannot
        /// tell them apart.
        /// </summary>
        ToolBar = Toolbar, ToolStrip = Toolbar, ToolbarTag = Toolbar, Ribbon = Toolbar,
        Clicked = Click, Button = Click, ButtonClick = Click, ExecuteButtonClick = Click, ButtonOrMenuClick = Click, Mouse = Click,
        /// <summary>
        /// MenuItem and MenuOpen share Menu's bit, while MenuStrip, MainMenu and CommandMenu share
        /// ApplicationCommandMenu's bit, which is a different one.
        /// </summary>
        MenuItem = Menu, MenuOpen = Menu, MenuStrip = ApplicationCommandMenu, MainMenu = ApplicationCommandMenu, CommandMenu = ApplicationCommandMenu,
        Etri_ViewMenuItem = ViewMenu, Header = ViewMenu,
        Etri_ContextMenu = ContextMenu, OnContextMenu = ContextMenu, ContextualMenu = ContextMenu, ContextMenuOpened = ContextMenu,
        InvokedFromContextMenu = ContextMenu, ViewModelContextMenu = ContextMenu, ContextItemClicked = ContextMenu, Context = ContextMenu,
        Popup = ContextMenu, SecondaryMenu = ContextMenu, RightClickTrigger = RightClick, Mouse2Click = RightClick,
        KeyGesture = KeyInput, Shortcut = KeyInput, ShortCut = KeyInput, KeyShortcut = KeyInput, KeyInputGesture = KeyInput,
        InputGesture = KeyInput, KeyboardAccelerator = KeyInput, KeyBinding = KeyInput, CommandKey = KeyInput,
        ShortcutKeyPressed = KeyInput, VisibleKeyboardTrigger = KeyInput,
        KeyBoard = Keyboard, KeyDown = Keyboard, KeyPressed = Keyboard, EnterKey = Enter,
        PrimaryLeftClick = SingleClick, Etri_MouseLeftButtonDown = SingleClick, ListItemSelected = SingleClick,
        DoubleClicked = DoubleClick, LeftDoubleClick = DoubleClick,
        HierarchyTree = Explorer, CatalogTree = Explorer, TemplateComponentList = Explorer, WithinList = Explorer, InstanceBrowserInstance = Explorer,
        Creation = ObjectCreation, Etri_Initialized = ObjectCreation,
        Test = Programmatic, Internal = Programmatic, Query = Programmatic, QueryState = Programmatic, DoInvoke = Programmatic,
        Execute = Programmatic, InvokedFromSource = Programmatic, UserNonIterating = Programmatic, OpenCommand = Programmatic,
        FirstTimeExecutionOfAppStarted = Programmatic, SecurityTrail = Programmatic, VisibilityActivity = Programmatic,
        Property = PropertyChanged, UpdateParameter = PropertyChanged, UpdateInstanceByIdentifier = PropertyChanged,
        /// <summary>
        /// ContainerDataChanged shares FacetDrop's bit, not PropertyChanged's like the names around
        /// it.
        /// </summary>
        TryUpdatePropertyOnEntity = PropertyChanged, EntityModificationInGrid = PropertyChanged, ContainerDataChanged = FacetDrop,
        ApplicationInstanceRenameCommit = PropertyChanged,
        MoveItems = Move, FacetsMove = Move,
        ImportFromCatalog = DragDrop, LinkCreationOnEmptyInterface = RightClick,
        GraphEditor = Editor, GraphCommandsOnApplicationLinkEditor = Editor,
        /// <summary>
        /// Every bit is set, so a request for All matches any binding that has at least one
        /// trigger.
        /// </summary>
        All = ~0L
    }

    [Flags]
    public enum CommandInvokingEnvironments : long
    {
        None = 0,
        Client = 1L << 0,
        Server = 1L << 1,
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
        // Environments the work areas name; synonyms share the value of the environment they name.
        Editor = 1L << 17,
        Template = 1L << 18,
        Tool = 1L << 19,
        CommandManager = 1L << 20,
        Text = 1L << 21,
        MainMenu = 1L << 22,
        Save = 1L << 23,
        /// <summary>
        /// Each of these names is Editor's single bit, so a binding for any of them is offered
        /// wherever any other one is asked for.
        /// </summary>
        EditorWindow = Editor, GraphEditor = Editor, Graphical = Editor, Canvas = Editor, ModelDesigner = Editor,
        ExternalLibraryGraphEditor = Editor, LinkEditor = Editor, AssignmentEditor = Editor, ProjectExplorerEditor = Editor,
        ProjectExplorerAssignmentEditor = Editor, AssignmentViewer = Editor,
        TemplateManager = Template, Etenv_Tool = Tool,
        ProjectExplorer = Explorer, TopologyExplorer = Explorer, NavigationExplorer = Explorer, TreeList = Explorer,
        Topology = Explorer, VerticalNavigationTree = NavigationControl,
        ExplorerContextMenu = ContextMenu, ContextMenuInstanceBrowser = ContextMenu, ContextMenuItemInstance = ContextMenu,
        Silverlight = UserInterface, Wpf = UserInterface, Ui = UserInterface, UI = UserInterface, WinformUI = UserInterface,
        WindowsApplication = UserInterface, App = UserInterface, InUIContext = UserInterface, InForeGround = UserInterface,
        UiThread = UserInterface, View = UserInterface, Visual = UserInterface, Tile = UserInterface, FrameContent = UserInterface,
        ViewModel = UserInterface, RadGridView = UserInterface, CatalogTab = UserInterface, Browser = UserInterface,
        SelectedItem = UserInterface, ProcessPanel = UserInterface, InteractiveUser = UserInterface, UserAction = UserInterface,
        Keyboard = UserInterface,
        ProgramAction = CommandManager, UndoableCommands = CommandManager, Etenv_AutomaticInvoke = CommandManager,
        /// <summary>
        /// Undefined is another name for None, so a binding or request using it never matches.
        /// </summary>
        Normal = CommandManager, Global = CommandManager, Undefined = None, TextUpdate = Text,
        /// <summary>
        /// ClientAndServer and FullDuplex set two bits, so a binding with either one matches a
        /// request for Client or for Server.
        /// </summary>
        Backend = Server, ServerForUserInteraction = Server, ClientAndServer = Client | Server, FullDuplex = Client | Server,
        ClientValidationOnly = Client, ClientFacade = Client, ClientASync = Client,
        WorkArea = WorkspaceControl, DifferentWorkArea = WorkspaceControl, OutOfContainer = WorkspaceControl, Model = Design,
        /// <summary>
        /// The default of the shorter constructors, so their bindings are offered whatever
        /// environment is asked for.
        /// </summary>
        All = ~0L
    }
}
