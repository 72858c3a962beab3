// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): coroutines, yield instructions
// and InvokeRepeating, run by Engine's frame loop.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal string methodName;
        internal MonoBehaviour owner;
        internal bool done;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool endOfFrame;
        internal Coroutine waitingFor;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            var routine = Engine.Call(this, methodName, null) as IEnumerator;
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }

        /// <summary>Stops only the coroutines started by that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var co in Engine.coroutines)
                if (co.owner == this && co.methodName == methodName) co.done = true;
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A method name that does not exist goes unreported here, unlike Unity, which logs an
            // error when asked to invoke it.
            Engine.invokes.Add(new Engine.Invoke { owner = this, methodName = methodName, next = Time.time + time, rate = repeatRate });
        }

        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == this && i.methodName == methodName); }
    }
}
