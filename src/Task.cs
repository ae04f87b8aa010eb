using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a routine as a coroutine on a hidden runner. Its first step runs one frame after Get, never
/// inside it, so a caller can still read the state the routine is about to change.
/// </summary>
public class Task {
    private static Runner runner;
    private IEnumerator routine;
    private bool stopped;

    private class Runner : MonoBehaviour {}

    public static Task Get(IEnumerator routine, bool autoStart = true) {
        Task task = new Task();
        task.routine = routine;
        if (autoStart) {
            if (!runner) {
                runner = new GameObject("[Task]").AddComponent<Runner>();
            }
            runner.StartCoroutine(task.Run());
        }
        return task;
    }

    // Ends the routine before its next step.
    public void Stop() {
        stopped = true;
    }

    private IEnumerator Run() {
        yield return null;
        while (!stopped && routine.MoveNext()) {
            yield return routine.Current;
        }
    }
}
