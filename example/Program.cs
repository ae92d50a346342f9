// Starts Nippy Cats at its first scene and plays it from typed commands (see Host.Commands).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args);
		Console.WriteLine(Host.Commands);
		string line;
		while ((line = Console.ReadLine()) != null && Host.Run(line))
		{
		}
	}
}
