namespace CoolEngine
{
    /// <summary>
    /// The start: creates the game and runs it.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            new CoolGame().Run();
        }
    }
}
