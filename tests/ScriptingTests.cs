/*
 * Runs Python through the engine's Script type: from strings and files, with parameters added to
 * the script's scope, in the foreground or in the background. It also checks the modules the
 * engine exposes to scripts. Results are read back from the script's scope after it runs.
 */
using System;
using System.IO;
using System.Threading;
using CoolEngine.Engine;
using CoolEngine.Engine.Scripting;
using Microsoft.Xna.Framework;
using Xunit;

namespace CoolEngine.Tests
{
    [Collection("Game")]
    public class ScriptingTests
    {
        private readonly GameFixture fixture;

        public ScriptingTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void BoundPythonMethodsReachScriptsAndModules()
        {
            // randomlol and Script are modules the engine provides; each call below goes to a
            // bound .NET method.
            var script = Script.FromString(
                "import randomlol\n" +
                "import Script\n" +
                "one = randomlol.randomIntOneParam(4)\n" +
                "two = Script.randomIntTwoParams(2, 3)\n" +
                "none = Script.randomIntThreeParamsNoReturn(1, 2, 3.0)\n");
            script.Execute<object>();

            Assert.Equal(7, script.Scope.GetVariable<int>("one"));
            Assert.Equal(9, script.Scope.GetVariable<int>("two"));
            // A method with no return value gives None, which reads back as null.
            Assert.Null(script.Scope.GetVariable("none"));
        }

        [Fact]
        public void ScriptsReturnValuesRunFromFilesAndInTheBackground()
        {
            // The parameter sets x in the scope; Execute<int> converts the value of the last
            // expression, 21 × 2.
            Assert.Equal(42, Script.FromString("x * 2").Execute<int>(new ScriptParameter("x", 21)));

            string file = Path.GetTempFileName();
            File.WriteAllText(file, "def twice(v):\n    return v * 2\ny = twice(x)\n");
            var fromFile = Script.FromFile(file);
            fromFile.Execute<object>(new ScriptParameter("x", 4));
            Assert.Equal(8, fromFile.Scope.GetVariable<int>("y"));
            File.Delete(file);

            var background = Script.FromString("done = n + 1");
            // Run returns at once and the script continues on its own, so the test polls the scope
            // for up to ten seconds for "done".
            background.Run(new ScriptParameter("n", 1));
            Assert.True(SpinWait.SpinUntil(() => background.Scope.ContainsVariable("done"), TimeSpan.FromSeconds(10)));
            Assert.Equal(2, background.Scope.GetVariable<int>("done"));

            // A string result can't convert to int, so Execute<int> throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => Script.FromString("'text'").Execute<int>());
        }

        [Fact]
        public void EngineModulesTurnTheCameraAndRunCommands()
        {
            // look_at(0, 3, 0) from the origin turns the active camera to face straight up.
            // Script.run runs a console command line, here the scanned test.join, and returns its
            // result.
            var script = Script.FromString(
                "import Camera\n" +
                "import Script\n" +
                "Camera.look_at(0, 3, 0)\n" +
                "result = Script.run('test.join \"a b\" c')\n");
            script.Execute<object>();

            Assert.Equal(Vector3.Up, Camera.ActiveCamera.Forward);
            Assert.Equal("a b|c", script.Scope.GetVariable<string>("result"));
        }
    }
}
