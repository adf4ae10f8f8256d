// Stand-in for the Unity player: starts a game in the mode given, then reads commands from standard
// input and prints the screen after each.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string s_usage = "usage: Player arcade|voodoo|story [location 1-6] [--seed N]";

	public static int Main(string[] args)
	{
		string s_mode = args.Length > 0 ? args[0] : "arcade";
		// Story mode defaults to location 1. The other modes keep 0, and their location is never
		// checked.
		int i_location = s_mode == "story" ? 1 : 0;
		for(int i = 1; i < args.Length; i++)
		{
			if(args[i] == "--seed" && i + 1 < args.Length)
			{
				UnityEngine.Random.seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
			}
			else
			{
				// Every argument other than "--seed" and the value after it is read as the
				// location, and a later one replaces an earlier one.
				i_location = int.Parse(args[i], CultureInfo.InvariantCulture);
			}
		}
		// && binds tighter than ||, so this test means an unknown mode, or story mode with a
		// location outside 1 to 6. For example, "story 7" prints the usage and exits with code 2.
		if(s_mode != "arcade" && s_mode != "voodoo" && s_mode != "story" || s_mode == "story" && (i_location < 1 || i_location > 6))
		{
			Console.Error.WriteLine(s_usage);
			return 2;
		}
		Host.Start(s_mode, i_location);
		Console.WriteLine(Host.Show());
		string s_line;
		// The loop ends at the end of input or on a "quit" line, spaces around it allowed.
		while((s_line = Console.ReadLine()) != null && s_line.Trim() != "quit")
		{
			// An unknown command prints the command list and skips both the echo and the screen.
			if(!Host.Do(s_line))
			{
				Console.WriteLine("commands: tap X Y | swipe X Y left|right|up|down [cells] [seconds] | press OBJECT MESSAGE | check OBJECT | panel ID | click TEXT | slider sound|music VALUE | wait SECONDS | new MODE [LOCATION] | show DIALOG | quit");
				continue;
			}
			Console.WriteLine("> " + s_line.Trim());
			Console.WriteLine(Host.Show());
		}
		return 0;
	}
}
