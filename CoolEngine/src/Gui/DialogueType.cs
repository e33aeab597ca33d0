/*
 * The two kinds of GUI dialogue: modal or modeless.
 */
namespace CoolEngine.Gui
{
    public enum DialogueType
    {
        Modal,
        Modeless
    }
}
