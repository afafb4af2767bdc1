using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new run from the example's start, with what it prints kept.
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

    protected FreestyleMode EnterARScene()
    {
        Run("letsgo", "wait 40");
        return GameObject.Find("Canvas").GetComponent<FreestyleMode>();
    }

    protected static Vector3 CameraPosition => Camera.main.transform.position;
}
