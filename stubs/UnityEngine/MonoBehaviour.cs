// Stand-in for Unity's engine: MonoBehaviour with coroutines, and the yield instructions. Not
// Unity's code.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs the routine at once up to its first yield.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The object's activity is not checked here, unlike Unity, which logs an error and
            // starts nothing on an inactive object.
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null) coroutine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == (object)this) c.done = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int frame, phase;
        internal float until;

        internal void Advance()
        {
            if (done) return;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (System.Exception exception)
            {
                done = true;
                Engine.LogException(exception);
                return;
            }
            frame = Engine.frame;
            phase = Engine.phase;
            if (routine.Current is WaitForSeconds wait) until = Time.time + wait.seconds;
        }

        /// <summary>
        /// null and WaitForSeconds resume in a later frame; WaitForEndOfFrame at the next end of frame.
        /// </summary>
        internal bool Ready(bool endOfFrame)
        {
            if (done || !owner || !owner.gameObject.activeInHierarchy) return false;
            object current = routine.Current;
            if (current is WaitForEndOfFrame) return endOfFrame && phase < Engine.phase;
            if (endOfFrame || frame >= Engine.frame) return false;
            // A yielded Coroutine resumes in the next frame here, as null does, unlike Unity,
            // which waits until that coroutine finishes.
            return !(current is WaitForSeconds) || Time.time >= until;
        }
    }
}
