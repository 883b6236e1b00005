// Stand-in for UnityEngine.AnimationCurve: keys (time, value) evaluated by linear interpolation, held at the end keys outside their range.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        // Always kept sorted by time.
        [SerializeField] private Keyframe[] m_Keys = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // A copy, as in Unity: change the array and set it back.
        public Keyframe[] keys
        {
            get => m_Keys == null ? new Keyframe[0] : (Keyframe[])m_Keys.Clone();
            set
            {
                var copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                // Stable sort by time, so keys given in order keep it.
                var order = new int[copy.Length];
                for (int i = 0; i < order.Length; i++) order[i] = i;
                Array.Sort(order, (p, q) => copy[p].time != copy[q].time ? copy[p].time.CompareTo(copy[q].time) : p.CompareTo(q));
                m_Keys = new Keyframe[copy.Length];
                for (int i = 0; i < order.Length; i++) m_Keys[i] = copy[order[i]];
            }
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        public float Evaluate(float time)
        {
            var k = m_Keys;
            if (k == null || k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 1;
            while (k[i].time < time) i++;
            Keyframe a = k[i - 1], b = k[i];
            float span = b.time - a.time;
            return span <= 0f ? b.value : a.value + (b.value - a.value) * ((time - a.time) / span);
        }
    }
}
