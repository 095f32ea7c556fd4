// The start: dotnet run --project example. Boots the game and reads one command a line.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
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
