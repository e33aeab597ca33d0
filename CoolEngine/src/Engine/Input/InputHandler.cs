/*
 * Polls the keyboard and runs bound command strings through CommandParser. Each stage has its own
 * dictionary mapping a key to one command. The previous call's keyboard state lets Down and Up
 * fire only when a key changes. HandleInput is meant to be called once per frame, because it saves
 * the current state as the old one at its end.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CoolEngine.Engine.Input
{
    public static class InputHandler
    {
        private static Dictionary<Keys, string> boundOnDownKeys = new Dictionary<Keys, string>();
        private static Dictionary<Keys, string> boundOnUpKeys = new Dictionary<Keys, string>();
        private static Dictionary<Keys, string> boundPressedKeys = new Dictionary<Keys, string>();

        /// <summary>
        /// Starts with no keys pressed, so keys already held on the first call count as newly down.
        /// </summary>
        private static KeyboardState oldKeyboardState = new KeyboardState();

        public static void HandleInput(PlayerIndex player)
        {
            var state = Keyboard.GetState(player);
            foreach (Keys key in state.GetPressedKeys())
            {
                // Pressed bindings run on every call while the key is held, not just once.
                if (boundPressedKeys.ContainsKey(key))
                {
                    CommandParser.RunCommand(boundPressedKeys[key]);
                }

                // Down fires once, on the first frame the key is down.
                if (boundOnDownKeys.ContainsKey(key) && oldKeyboardState.IsKeyUp(key))
                {
                    CommandParser.RunCommand(boundOnDownKeys[key]);
                }
            }

            // Up fires once, on the first frame the key is released.
            foreach (Keys key in oldKeyboardState.GetPressedKeys())
            {
                if (boundOnUpKeys.ContainsKey(key) && state.IsKeyUp(key))
                {
                    CommandParser.RunCommand(boundOnUpKeys[key]);
                }
            }

            // Saved last so the next call compares against this one; a second call in the same
            // frame would see no transitions.
            oldKeyboardState = state;
        }

        /// <summary>
        /// One key can have a binding at each stage at once, since each stage has its own
        /// dictionary; binding the same key twice at one stage makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public static void BindKey(Keys key, string command, ButtonPressStage stage)
        {
            switch (stage)
            {
                case ButtonPressStage.Down:
                    boundOnDownKeys.Add(key, command);
                    break;

                case ButtonPressStage.Up:
                    boundOnUpKeys.Add(key, command);
                    break;

                case ButtonPressStage.Pressed:
                    boundPressedKeys.Add(key, command);
                    break;

                // Released, and any value outside the enum, reaches this exception.
                default:
                    throw new InvalidOperationException("Wtf?");
            }
        }
    }
}
