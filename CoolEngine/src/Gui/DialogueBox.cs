/*
 * A window that also holds a settable DialogueType, such as Modal.
 */
using Microsoft.Xna.Framework;


namespace CoolEngine.Gui
{
    public class DialogueBox : Window
    {
        public DialogueType DialogueType { get; set; }
    }
}
