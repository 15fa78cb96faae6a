// Stand-in for Unity's coroutine types: Coroutine handles and the yield instructions the scripts wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) => _seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal string _method;
        internal bool _done, _endOfFrame;
        internal int _frame;
        internal double _until;
        internal Coroutine _waitFor;
    }
}
