// Stand-in for the Unity engine (not Unity): MonoBehaviour, coroutines and invokes.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and invokes are handed to Runtime's simulated frame loop, and Time.time is the
    /// frame count times a fixed 0.1 s step, unlike Unity, whose clock follows real elapsed time.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // As in Unity, an inactive object cannot start a coroutine.
            if (!gameObject.activeInHierarchy) return null;
            return Runtime.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() => Runtime.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Runtime.CancelInvokes(this);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal System.Func<bool> ready;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        public const float Step = 0.1f;
        public static float time => (float)(Runtime.frame * (double)Step);
    }
}
