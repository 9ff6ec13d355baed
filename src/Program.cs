namespace TribbleExtinction
{
    /// <summary>
    /// Static access to the root game and the current play screen. Game is read by every class
    /// here.
    /// </summary>
    static class Program
    {
        //Properties
        public static Game1 game;
        public static MasterGame masterGame;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            masterGame = new MasterGame();
            masterGame.Run();
        }
    }
}
