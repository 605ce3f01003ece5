// Stand-in for Unity's UnityEngine.Behaviour and MonoBehaviour: components that can be enabled and run scripts.
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool _enabled = true;

        /// <summary>Setting it runs OnEnable / OnDisable when that changes whether the behaviour runs.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Lifecycle.Refresh(this);
            }
        }

        internal override bool EnabledSelf => _enabled;

        /// <summary>Enabled and its GameObject active in hierarchy.</summary>
        internal bool ActiveAndEnabled => _enabled && !destroyed && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Runs the routine up to its first yield now, then on by what it yields.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }
    }
}
