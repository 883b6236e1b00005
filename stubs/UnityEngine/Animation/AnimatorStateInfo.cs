// Stand-in for UnityEngine.AnimatorStateInfo: what an Animator reports about the state it plays.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName, float length, float normalizedTime)
        {
            this.stateName = stateName;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Time in the state divided by its length; keeps growing past 1 on a looping state.</summary>
        public float normalizedTime { get; }

        public float length { get; }

        public bool IsName(string name) { return stateName != null && stateName == name; }
    }
}
