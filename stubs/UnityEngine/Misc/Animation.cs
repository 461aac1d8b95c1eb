// Stand-in for the Unity engine (UnityEngine): Animator (current state by name, optional timed state flow), AnimatorStateInfo, AnimationCurve, Keyframe, RuntimeAnimatorController.
using System;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        public AnimatorStateInfo(string name) { m_Name = name ?? ""; }
        /// <summary>
        /// This is a plain string match on the short name or on the "Base Layer." path; Unity
        /// compares name hashes, so there a state on another layer matches its own layer's path.
        /// </summary>
        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
    }

    public class Animator : Behaviour
    {
        // Entries "from>to@seconds": that many seconds (scaled time) after entering state from, the state becomes to
        // (stands in for a controller's exit transitions).
        [SerializeField] private string[] m_StateFlow;
        private string m_State = "";
        private float m_EnterTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public string[] stateFlow { get { return m_StateFlow; } set { m_StateFlow = value; } }

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        /// <summary>
        /// The layer and normalizedTime are ignored, so the state always starts from its beginning,
        /// whereas Unity starts it at normalizedTime on the given layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName ?? "";
            m_EnterTime = Time.time;
        }

        /// <summary>
        /// The layerIndex is ignored, and states change only through stateFlow entries, since no
        /// controller is run.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            for (int tGuard = 0; m_StateFlow != null && tGuard < 16; tGuard++)
            {
                string tNext = null;
                float tAfter = 0f;
                foreach (string tEntry in m_StateFlow)
                {
                    int tArrow = tEntry.IndexOf('>'), tAt = tEntry.IndexOf('@');
                    if (tArrow < 0 || tAt < tArrow || tEntry.Substring(0, tArrow) != m_State) continue;
                    tNext = tEntry.Substring(tArrow + 1, tAt - tArrow - 1);
                    tAfter = float.Parse(tEntry.Substring(tAt + 1), System.Globalization.CultureInfo.InvariantCulture);
                    break;
                }
                if (tNext == null || Time.time - m_EnterTime < tAfter) break;
                m_State = tNext;
                m_EnterTime += tAfter;
            }
            return new AnimatorStateInfo(m_State);
        }
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys = new Keyframe[0];

        public AnimationCurve() { }

        // Cubic Hermite between the neighbouring keys, clamped outside the first and last key.
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[m_Keys.Length - 1].time) return m_Keys[m_Keys.Length - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * k0.outTangent * dt + (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
        }
    }
}
