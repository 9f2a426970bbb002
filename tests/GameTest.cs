using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new scene for each test, built and run by the example.
public abstract class GameTest {
    protected GameTest() {
        Engine.Reset();
    }

    protected static void Start() {
        Example.Build();
        Engine.Frames(1);
    }

    protected static void Run(params string[] lines) {
        foreach (string line in lines) {
            Assert.DoesNotContain("error", Example.Run(line));
        }
    }

    protected static void Score(int meteors) {
        Run(Enumerable.Repeat("call Score IncreaseScore false", meteors).ToArray());
    }

    protected static T Find<T>(string path) {
        return GameObject.Find(path).GetComponent<T>();
    }

    protected static string Text(string path) {
        return Find<Text>(path).text;
    }
}
