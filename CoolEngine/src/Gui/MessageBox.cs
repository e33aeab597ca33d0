/*
 * A dialogue box that marks itself Modal when initialised.
 */
namespace CoolEngine.Gui
{
    public class MessageBox : DialogueBox
    {
        protected override void InitializeComponent()
        {
            DialogueType = DialogueType.Modal;
        }
    }
}
