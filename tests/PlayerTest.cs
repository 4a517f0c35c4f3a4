/*
 * Base class for tests, with helpers that load scenes, find objects by path, read their text and
 * click them, all driven by fixed frames of one sixtieth of a second. The constructor resets the
 * engine and registers scenes before each test, and the assembly attribute runs tests one at a
 * time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player anew, with the example's scenes: the engine is one global state.
public abstract class PlayerTest {
    protected PlayerTest() {
        Engine.Reset();
        Scenes.Register();
        GlobalControl.m_operationType = OperationType.disassembly;
    }

    protected static void Frames(int count = 1) {
        for (int i = 0; i < count; i++) Engine.Step(1 / 60f);
    }

    protected static void Load(string scene) {
        SceneManager.LoadScene(scene);
        // Three frames pass after loading, before the test goes on to inspect the scene.
        Frames(3);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(string path) => Engine.Find(path);
    protected static string Text(string path) => Find(path).GetComponent<Text>().text;

    protected static void Click(string path) {
        // The path is the assertion message, so a failed click names its object; one frame then
        // lets the click take effect.
        Assert.True(Engine.Click(Find(path)), path);
        Frames();
    }
}
