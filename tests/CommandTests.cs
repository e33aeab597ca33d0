/*
 * Checks the console command system through the one shared game: commands found by the attribute
 * scans at start, commands added at run time, key bindings fired by simulated key presses, and
 * console variables read and set as commands. The registries are static and outlive each test, so
 * every test uses names of its own, and registering or binding the same thing twice is expected to
 * throw ArgumentException. Key handling runs on the fixture's game thread, because that thread
 * owns the window.
 */
using System;
using CoolEngine.Engine;
using CoolEngine.Engine.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CoolEngine.Tests
{
    /// <summary>
    /// Bound items that the game's own scans find at start.
    /// </summary>
    public static class BoundForTests
    {
        /// <summary>
        /// The scan registers this method as the command "test.join" and binds F9 to it at the Down
        /// stage, which is why the test's own F9 binding at Down is refused.
        /// </summary>
        [Command(Command = "test.join", Name = "Join")]
        [DefaultBoundKey(Keys.F9, ButtonPressStage.Down, null)]
        public static string Join(params string[] args)
        {
            // Joining with "|" shows where the parser split the arguments, so a quoted argument
            // that keeps its space can be told apart from two separate words.
            return string.Join("|", args);
        }

        /// <summary>
        /// The scan ties "test.bound" to this property with "default" as its registered value.
        /// Running the command reads and writes the property itself, while GetVariable still
        /// returns the registered default.
        /// </summary>
        [BoundVariable("test.bound", "default")]
        public static string Bound { get; set; }
    }

    /// <summary>
    /// Every class in the "Game" collection shares one GameFixture, so all these tests run against
    /// the same game and the same static state.
    /// </summary>
    [Collection("Game")]
    public class CommandTests
    {
        private readonly GameFixture fixture;

        public CommandTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ScannedCommandsRunWithQuotedArgumentsAndUnknownOnesThrow()
        {
            // Spaces at the ends are trimmed and the quoted "a b" stays one argument, so Join gets
            // ["a b", "c"] and returns "a b|c".
            Assert.Equal("a b|c", CommandParser.RunCommand("  test.join \"a b\" c "));
            // A command with no arguments is called with an empty array, so Join returns "".
            Assert.Equal("", CommandParser.RunCommand("test.join"));
            Assert.Throws<ArgumentException>(() => InputHandler.BindKey(Keys.F9, "test.join", ButtonPressStage.Down));

            // A command registered at run time works just like a scanned one; this one returns its
            // first argument.
            CommandParser.RegisterCommand("test.echo", new Command("Echo", "", "", args => args[0]));
            Assert.Equal("x", CommandParser.RunCommand("test.echo x"));
            Assert.Throws<ArgumentException>(() => CommandParser.RegisterCommand("test.echo", new Command("Echo", "", "", args => null)));

            // An unknown command throws CommandNotFoundException, which carries the name, the
            // parsed arguments with their quotes removed, and the unchanged input line.
            var e = Assert.Throws<CommandNotFoundException>(() => CommandParser.RunCommand("no.such x \"y z\""));
            Assert.Equal("no.such", e.Command);
            Assert.Equal(new[] { "x", "y z" }, e.Arguments);
            Assert.Equal("no.such x \"y z\"", e.CommandLine);
        }

        [Fact]
        public void BoundKeysFireDownOnceWhilePressedAndUpOnce()
        {
            int down = 0, pressed = 0, up = 0;
            CommandParser.RegisterCommand("test.down", new Command("Down", "", "", args => { down++; return null; }));
            CommandParser.RegisterCommand("test.pressed", new Command("Pressed", "", "", args => { pressed++; return null; }));
            CommandParser.RegisterCommand("test.up", new Command("Up", "", "", args => { up++; return null; }));
            // One key can carry a command for each stage. Each command only counts its calls, so
            // the tuples below show which stages fired.
            InputHandler.BindKey(Keys.F5, "test.down", ButtonPressStage.Down);
            InputHandler.BindKey(Keys.F5, "test.pressed", ButtonPressStage.Pressed);
            InputHandler.BindKey(Keys.F5, "test.up", ButtonPressStage.Up);

            // Adding F5 to MonoGame's held keys acts like a press. The first HandleInput sees the
            // key go from up to down and fires Down and Pressed. The second sees it still held and
            // fires only Pressed.
            GameFixture.HeldKeys.Add(Keys.F5);
            HandleInput();
            Assert.Equal((1, 1, 0), (down, pressed, up));
            HandleInput();
            Assert.Equal((1, 2, 0), (down, pressed, up));

            // Releasing the key fires Up once. The next frame, with the key still up, fires
            // nothing.
            GameFixture.HeldKeys.Remove(Keys.F5);
            HandleInput();
            Assert.Equal((1, 2, 1), (down, pressed, up));
            HandleInput();
            Assert.Equal((1, 2, 1), (down, pressed, up));

            Assert.Throws<ArgumentException>(() => InputHandler.BindKey(Keys.F5, "test.up", ButtonPressStage.Up));
            // F6 has no binding yet, so the InvalidOperationException comes from asking for the
            // Released stage.
            Assert.Throws<InvalidOperationException>(() => InputHandler.BindKey(Keys.F6, "test.up", ButtonPressStage.Released));
        }

        /// <summary>
        /// What CoolGame.Update does first on every update.
        /// </summary>
        private void HandleInput()
        {
            fixture.Run(() => InputHandler.HandleInput(PlayerIndex.One));
        }

        [Fact]
        public void VariablesGetSetAndRefuse()
        {
            // A registered variable acts as a command. With no arguments it returns the value,
            // with one argument it sets the value and returns null, and with two it throws
            // ArgumentOutOfRangeException.
            Variables.RegisterVariable("test.var", "1");
            Assert.Equal("1", CommandParser.RunCommand("test.var"));
            Assert.Null(CommandParser.RunCommand("test.var 2"));
            Assert.Equal("2", Variables.GetVariable("test.var"));
            Variables.SetVariable("test.var", "3");
            Assert.Equal("3", CommandParser.RunCommand("test.var"));
            Assert.Throws<ArgumentOutOfRangeException>(() => CommandParser.RunCommand("test.var 4 5"));

            // The validator returns null to accept a value or a message to refuse it. A refusal
            // surfaces as ArgumentException and the old value stays.
            Variables.RegisterVariable("test.checked", "ok", value => value == "bad" ? "refused" : null);
            Assert.Throws<ArgumentException>(() => CommandParser.RunCommand("test.checked bad"));
            CommandParser.RunCommand("test.checked good");
            Assert.Equal("good", CommandParser.RunCommand("test.checked"));
            Assert.Throws<ArgumentException>(() => Variables.RegisterVariable("test.checked", "again"));

            BoundForTests.Bound = "live";
            Assert.Equal("live", CommandParser.RunCommand("test.bound"));
            Assert.Equal("default", Variables.GetVariable("test.bound"));
            CommandParser.RunCommand("test.bound set");
            Assert.Equal("set", BoundForTests.Bound);
            Variables.SetVariable("test.bound", "direct");
            Assert.Equal("direct", BoundForTests.Bound);
        }
    }
}
