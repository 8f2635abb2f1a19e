// The game's start: dotnet run --project host -- [scene index], then one line of input a step.
int scene = args.Length > 0 ? int.Parse(args[0]) : 0;
var game = new Game(scene, System.Console.Out);
string line;
while (!game.quit && (line = System.Console.ReadLine()) != null)
{
    game.Command(line);
}
