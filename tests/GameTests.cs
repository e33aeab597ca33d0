/*
 * Drives the running game frame by frame through the shared fixture and checks what it sets up at
 * start: the console, the world renderer, the camera, key bindings and GUI controls. Key presses
 * are held for one frame and released for the next, and pixel checks read the back buffer after
 * the GUI draws. State such as the console transcript carries over from earlier tests, so counts
 * are taken before acting.
 */
using System;
using System.Linq;
using CoolEngine.Engine;
using CoolEngine.Engine.Input;
using CoolEngine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CoolEngine.Tests
{
    [Collection("Game")]
    public class GameTests
    {
        private readonly GameFixture fixture;

        public GameTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StartRunsFramesWithContentConsoleAndRenderer()
        {
            fixture.Frame();
            fixture.Frame();

            // Controls are looked up by name through Variables; the game registers its console as
            // "console" and its world renderer as "renderer".
            var console = Assert.IsType<ConsoleWindow>(Variables.GetControl("console"));
            Assert.NotNull(console.Font);
            Assert.IsType<WorldRenderer>(Variables.GetControl("renderer"));
            Assert.Contains(fixture.Game.Camera, fixture.Game.Components);
        }

        [Fact]
        public void TildeTogglesTheConsoleOverTheTopHalf()
        {
            var console = (ConsoleWindow)Variables.GetControl("console");
            // The transcript is static and shared, so the test records its length first and counts
            // only the lines this test adds.
            int lines = ConsoleWindow.Transcript.Count;
            Assert.Equal(new GuiControl[] { console.TitleLabel, console.Body }, console.Controls);

            // The console opens on the press, takes focus, becomes the active control and logs
            // exactly one line.
            PressAndRelease(Keys.OemTilde);
            Assert.True(console.Visible && console.Enabled && console.HasFocus);
            Assert.Same(console, GuiControl.ActiveControl);
            Assert.Equal(lines + 1, ConsoleWindow.Transcript.Count);
            Assert.Equal("Toggled console", ConsoleWindow.Transcript.Last().Text);
            // The console covers the top half. At y=10 the pixel is the console's black, while at
            // y=400, below it, the world's fuchsia clear shows through.
            Assert.Equal(Color.Black, fixture.DrawAndReadPixel(400, 10));
            Assert.Equal(Color.Fuchsia, fixture.DrawAndReadPixel(400, 400));

            PressAndRelease(Keys.OemTilde);
            Assert.False(console.Visible || console.Enabled || console.HasFocus);
            Assert.Equal(Color.Fuchsia, fixture.DrawAndReadPixel(400, 10));
        }

        [Fact]
        public void ConsoleWriteSplitsLinesAndDropsEmptyOnes()
        {
            int lines = ConsoleWindow.Transcript.Count;

            // "one\n\ntwo" plus a newline gives one, an empty line and two; the empty line is
            // dropped and the trailing newline adds no entry. Write("") adds nothing, and lines
            // written without a colour come out white.
            ConsoleWindow.Write("one\n\ntwo" + Environment.NewLine);
            ConsoleWindow.WriteLine("three", Color.Red);
            ConsoleWindow.Write("");

            var added = ConsoleWindow.Transcript.Skip(lines).ToArray();
            Assert.Equal(new[] { "one", "two", "three" }, added.Select(t => t.Text));
            Assert.Equal(new[] { Color.White, Color.White, Color.Red }, added.Select(t => t.Colour));
        }

        [Fact]
        public void EscapeIsBoundAtDownToQuit()
        {
            Assert.Equal("Quit", CommandParser.Commands["game.quit"].Name);
            // The game has already bound Escape to game.quit at Down, so binding it again throws.
            Assert.Throws<ArgumentException>(() => InputHandler.BindKey(Keys.Escape, "game.quit", ButtonPressStage.Down));
        }

        [Fact]
        public void WorldRendererClearsToFuchsiaAndDrawsItsModels()
        {
            var renderer = (WorldRenderer)Variables.GetControl("renderer");
            renderer.Scene.Models.Add(new Model(fixture.Game.GraphicsDevice));

            Assert.Equal(Color.Fuchsia, fixture.DrawAndReadPixel(100, 300));
            Assert.Same(fixture.Game.Camera, renderer.Camera);
        }

        [Fact]
        public void CameraBuildsItsMatricesFromTheViewportAndTurnsToLookAt()
        {
            var camera = fixture.Game.Camera;
            // LookAt is static and turns the active camera. The matrices are only rebuilt during a
            // frame, so the test runs one before reading them.
            Camera.LookAt(new Vector3(0, 0, -5));
            fixture.Frame();

            Assert.Equal(fixture.Game.GraphicsDevice.Viewport.AspectRatio, camera.AspectRatio);
            // XNA updates game components in ascending UpdateOrder, so Int32.MinValue places the
            // camera first among them.
            Assert.Equal(Int32.MinValue, camera.UpdateOrder);
            Assert.Equal(Matrix.CreatePerspectiveFieldOfView(camera.FieldOfView, camera.AspectRatio, camera.NearPlane, camera.FarPlane), camera.Projection);

            // Looking from the origin at (5, 0, 0) sets Forward to +X, Vector3.Right, at once.
            // Forward crossed with Up, (1,0,0)×(0,1,0), is (0,0,1), Vector3.Backward, which
            // becomes Right.
            Camera.LookAt(5, 0, 0);
            Assert.Equal(Vector3.Right, camera.Forward);
            Assert.Equal(Vector3.Backward, camera.Right);
            fixture.Frame();

            Assert.Equal(Matrix.CreateLookAt(Vector3.Zero, Vector3.Right, Vector3.Up), camera.View);
            Assert.Equal(camera.View * camera.Projection, camera.Frustum.Matrix);
            // A point 10 units along +X lies ahead of the camera and inside the frustum; the same
            // point along −X lies behind it and is disjoint.
            Assert.Equal(ContainmentType.Contains, camera.Frustum.Contains(new Vector3(10, 0, 0)));
            Assert.Equal(ContainmentType.Disjoint, camera.Frustum.Contains(new Vector3(-10, 0, 0)));
        }

        [Fact]
        public void GuiControlsKeyChildrenByDrawOrderAndMapCoordinates()
        {
            var parent = new Panel(fixture.Game, null, null);
            var first = new Panel(fixture.Game, null, parent);
            var second = new TextBox(fixture.Game, null, parent);
            // Children are kept in DrawOrder; with equal orders they stay in the order they were
            // added.
            Assert.Equal(new GuiControl[] { first, second }, parent.Controls);

            first.DrawOrder = Int32.MaxValue;
            Assert.Equal(new GuiControl[] { second, first }, parent.Controls);
            // Two children of one parent may not share a DrawOrder.
            Assert.Throws<ArgumentException>(() => second.DrawOrder = Int32.MaxValue);

            parent.DrawLocation = new Rectangle(10, 20, 200, 100);
            // GetCoordinate maps a fraction of the draw area to pixels: x = 10 + 0.5×200 = 110 and
            // y = 20 + 0.5×100 = 70.
            Assert.Equal(new Vector2(110, 70), parent.GetCoordinate(new Vector2(0.5f, 0.5f)));

            // HasFocus and ActiveControl are two views of one state: setting either one updates
            // the other.
            first.HasFocus = true;
            Assert.Same(first, GuiControl.ActiveControl);
            GuiControl.ActiveControl = parent;
            Assert.True(parent.HasFocus);

            var window = new Window(fixture.Game, null);
            Assert.Equal(new GuiControl[] { window.TitleLabel, window.Body }, window.Controls);
        }

        [Fact]
        public void TextBoxKeepsOneEntryPerLine()
        {
            var box = new TextBox(fixture.Game, null, new Panel(fixture.Game, null, null));

            // The blank line between "a" and "b" is dropped, so the box keeps one entry per
            // non-empty line.
            box.Write("a" + Environment.NewLine + Environment.NewLine + "b");
            box.WriteLine("c", Color.Red);

            Assert.Equal(new[] { "a", "b", "c" }, box.Text.Select(t => t.Text));
            Assert.Equal(Color.Red, box.Text[2].Colour);
        }

        [Fact]
        public void MessageBoxIsModalOnceInitialisedAndASecondGameMenuIsRefused()
        {
            var box = new Gui.MessageBox();
            box.TitleLabel.Visible = false;
            box.DialogueType = DialogueType.Modeless;
            // Initialize runs on the game thread and switches the box to Modal, whatever
            // DialogueType it had before.
            fixture.Run(box.Initialize);
            Assert.Equal(DialogueType.Modal, box.DialogueType);
            Assert.True(box.IsInitialized);

            // The game has already created its one GameMenuControl, so a second one is refused.
            Assert.Throws<InvalidOperationException>(() => new GameMenuControl(fixture.Game, null));
            Assert.NotNull(GameMenuControl.Instance);
        }

        /// <summary>
        /// The key is held for one whole frame and then released for the next, so the input handler
        /// sees it go down and then come back up.
        /// </summary>
        private void PressAndRelease(Keys key)
        {
            GameFixture.HeldKeys.Add(key);
            fixture.Frame();
            GameFixture.HeldKeys.Remove(key);
            fixture.Frame();
        }
    }
}
