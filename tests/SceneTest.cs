using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh animal scene through the example host and drives it with the host's commands.
public abstract class SceneTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own scene.
    /// </summary>
    protected readonly AnimalScene scene = new AnimalScene();
    int callsRead;

    // Runs the commands and gives what they printed.
    protected string Run(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Console.Out is process-wide, which is why test parallelization is turned off for the
        // assembly.
        Console.SetOut(output);
        try
        {
            foreach (var line in lines) scene.Run(line);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // The bridge calls made since the last look.
    protected string[] NewCalls()
    {
        var calls = AndroidJavaObject.calls.Skip(callsRead).ToArray();
        // The counter moves to the end of the shared list, so each call is returned once.
        callsRead = AndroidJavaObject.calls.Count;
        return calls;
    }
}
