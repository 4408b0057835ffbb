/*
 * Ways a graphical tool can be presented; IGraphicalTool.Mode reports one of them.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    public enum GraphicalToolModes
    {
        Panel,
        Window,
        ModalDialog,
        PopUp,
        ModalPopup,
        EditorHost
    }
}
