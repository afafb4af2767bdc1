using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a new run from the example's start, with what it prints kept.</summary>
public abstract class Play
{
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        FreestyleMode.isFreestyleMode = false;
        Game.Boot();
    }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
            Game.Run(command);
    }
}
