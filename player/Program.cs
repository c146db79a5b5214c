// The player: does Unity's part for the game's scripts. It boots the game, then reads one command a line from
// standard input until `quit` or the end of input.
using System;

namespace Player
{
	static class Program
	{
		static int Main(string[] args)
		{
			Game.Boot();
			if (Array.IndexOf(args, "--editor") >= 0)
			{
				EditorExample.Run();
			}
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				try
				{
					if (!Commands.Run(line))
					{
						break;
					}
				}
				catch (ArgumentException e)
				{
					Console.WriteLine("? " + e.Message);
				}
			}
			return 0;
		}
	}
}
