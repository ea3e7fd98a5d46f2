/*
 * Starts the program by constructing a game and running its loop.
 */
namespace MineSweaper
{
    class Program
    {
        public static void Main()
        {
            new MineSweaper().Main();
        }
    }
}
