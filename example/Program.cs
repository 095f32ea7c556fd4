// The start: dotnet run --project example. Boots the game and reads one command a line.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		// --facebook <file>: the account that the Facebook stand-in signs in.
		int option = System.Array.IndexOf(args, "--facebook");
		if (option >= 0 && option + 1 < args.Length) FB.AccountFile = args[option + 1];
		GameStart.Boot();
		string line;
		while (!UnityEngine.Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			GameStart.Command(line);
		}
		return 0;
	}
}
