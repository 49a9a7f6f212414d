// The start: plays the engine's part for the game's scripts (see Host.cs).
public static class Program
{
    public static int Main(string[] args) { return Host.Run(args, System.Console.Out); }
}
