// Stand-in for the Unity engine (UnityEngine.Animator): records which state was played; nothing animates.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The state named in the last Play call (null before any).</summary>
        public string lastPlayedState;

        public void Play(string stateName, int layer)
        {
            lastPlayedState = stateName;
        }
    }
}
