/*
 * Starts the game and runs it, disposing it once Run returns.
 */
namespace CheeseSmash
{
    public static class Program
    {
        static void Main()
        {
            using (var game = new CheeseSmashGame())
                game.Run();
        }
    }
}
