/*
 * Static methods marked with PythonMethod, which ScriptManager's binding search turns into Python
 * wrapper defs. randomIntOneParam names the module randomlol, while the rest set no Module. Each
 * overload needs its own Python name, because a later def with the same name replaces an earlier
 * one.
 */
namespace CoolEngine.Engine.Scripting
{
    public static class TestOfBoundPythonMethods
    {
        [PythonMethod(Name = "randomIntNoParams")]
        public static int RandomInt()
        {
            return 3;
        }

        [PythonMethod(Name = "randomIntOneParam", Module = "randomlol")]
        public static int RandomInt(int i)
        {
            return i + 3;
        }

        [PythonMethod(Name = "randomIntTwoParams")]
        public static int RandomInt(int i, int j)
        {
            return i * j + 3;
        }

        [PythonMethod(Name = "randomIntThreeParams")]
        public static double RandomInt(int i, int j, double k)
        {
            // The integer part is computed before dividing by the double: i=2, j=3, k=2 gives 9 /
            // 2.0 = 4.5.
            return (i * j + 3) / k;
        }

        [PythonMethod(Name = "randomIntThreeParamsNoReturn")]
        public static void RandomIntNoReturn(int i, int j, double k)
        {
            var l = (i * j + 3) / k;
        }
    }
}
