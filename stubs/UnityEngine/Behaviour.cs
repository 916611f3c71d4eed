// Stand-in for the Unity engine (UnityEngine.Behaviour): a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                {
                    return;
                }
                isEnabled = value;
                Engine.OnEnabledChanged(this);
            }
        }
    }
}
