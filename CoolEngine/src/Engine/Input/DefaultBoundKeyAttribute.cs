/*
 * Method attribute carrying a default key, a press stage and a control string. Key and
 * ButtonPressStage can also be set after construction, but Control is only set by the
 * three-argument constructor, so the parameterless one leaves it null.
 */
using System;
using Microsoft.Xna.Framework.Input;

namespace CoolEngine.Engine.Input
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DefaultBoundKeyAttribute : Attribute
    {
        public Keys Key { get; set; }
        public ButtonPressStage ButtonPressStage { get; set; }
 
        public string Control { get; private set; }

        public DefaultBoundKeyAttribute(Keys key, ButtonPressStage buttonPressStage, string control)
        {
            Key = key;
            ButtonPressStage = buttonPressStage;
            this.Control = control;
        }

        public DefaultBoundKeyAttribute()
        {

        }
    }
}
