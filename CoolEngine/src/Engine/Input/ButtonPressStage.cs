/*
 * Stages of a key press; InputHandler.BindKey picks a dictionary from this.
 */
namespace CoolEngine.Engine.Input
{
    public enum ButtonPressStage
    {
        Down,
        Up,
        Pressed,
        Released
    }
}
