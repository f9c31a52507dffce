using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtension {
    /// <summary>
    /// Runs action after delay seconds of scaled time. It runs as a coroutine of the behaviour, so
    /// it is dropped when the behaviour's object is disabled or destroyed.
    /// </summary>
    public static void DelayInvoke(this MonoBehaviour behaviour, float delay, Action action) {
        behaviour.StartCoroutine(DelayInvokeRoutine(delay, action));
    }

    private static IEnumerator DelayInvokeRoutine(float delay, Action action) {
        yield return new WaitForSeconds(delay);
        action();
    }
}
