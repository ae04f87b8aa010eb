using UnityEngine;
using System.Collections;

public static class Utility {
    // The object's CanvasGroup alpha goes to 1 over the given seconds.
    public static void FadeIn(GameObject target, float seconds) {
        Task.Get(Fade(target.GetComponent<CanvasGroup>(), 1, seconds));
    }

    // The object's CanvasGroup alpha goes to 0 over the given seconds.
    public static void FadeOut(GameObject target, float seconds) {
        Task.Get(Fade(target.GetComponent<CanvasGroup>(), 0, seconds));
    }

    private static IEnumerator Fade(CanvasGroup group, float to, float seconds) {
        float from = group.alpha;
        for (float time = 0; time < seconds; time += Time.deltaTime) {
            group.alpha = from + (to - from) * time / seconds;
            yield return null;
        }
        group.alpha = to;
    }
}
