using UnityEngine;
using Xunit;

// The stand-in scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds the example's scene afresh and drives it with the example's commands.</summary>
public abstract class SceneTest {
    protected SceneTest(string scene) {
        Program.Build(scene);
    }

    // Runs the commands; no script may have thrown meanwhile.
    protected static void Run(params string[] lines) {
        foreach (string line in lines) {
            Program.Run(line);
        }
        Assert.Empty(Engine.exceptions);
    }

    protected static T Get<T>(string path) where T : Component {
        return GameObject.Find(path).GetComponent<T>();
    }

    protected static bool Active(string path) {
        return GameObject.Find(path).activeSelf;
    }

    protected static string[] Calls() {
        string[] calls = AndroidJavaObject.calls.ToArray();
        AndroidJavaObject.calls.Clear();
        return calls;
    }
}
