// Stand-in for Unity's UnityEngine.Animator and AnimatorStateInfo: keeps the state last played; every state lasts one second of game time.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly float normalizedTimeValue;

        internal AnimatorStateInfo(float normalizedTime)
        {
            normalizedTimeValue = normalizedTime;
        }

        public float normalizedTime
        {
            get { return normalizedTimeValue; }
        }
    }

    public class Animator : Behaviour
    {
        private string currentState = "";
        private float stateStartTime;
        private float stateStartNormalizedTime;

        /// <summary>Host: the name of the state last played, "" before any.</summary>
        public string CurrentState
        {
            get { return currentState; }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            currentState = stateName;
            stateStartTime = Time.time;
            stateStartNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>normalizedTime grows by 1 a second from the Play, or from the Animator's activation.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateStartNormalizedTime + (Time.time - stateStartTime));
        }

        private void OnEnable()
        {
            stateStartTime = Time.time;
            stateStartNormalizedTime = 0f;
        }
    }
}
