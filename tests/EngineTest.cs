/*
 * Gives every derived test a reset engine, no save folder and a console redirected into a string,
 * all set up in the constructor and undone in Dispose. The engine, console and save folder are
 * shared by the whole process, so the assembly turns off parallel test runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a cleared engine with the console captured, and no save file.
/// </summary>
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// The real console writer, kept so Dispose can put it back after the test has logged into
    /// _log.
    /// </summary>
    private readonly TextWriter _console = Console.Out;
    private readonly StringWriter _log = new StringWriter();

    protected EngineTest()
    {
        EngineHost.Reset();
        if (Directory.Exists(SaveFolder))
        {
            Directory.Delete(SaveFolder, true);
        }
        Console.SetOut(_log);
    }

    protected static string SaveFolder { get { return Application.persistentDataPath + "/Save"; } }

    protected string Log { get { return _log.ToString(); } }

    /// <summary>
    /// Runs count engine frames of deltaTime seconds each; a count of zero or less runs none.
    /// </summary>
    protected static void Frames(int count, float deltaTime = Session.FRAME_LENGTH)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.RunFrame(deltaTime);
        }
    }

    protected static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        EngineHost.Reset();
    }
}
