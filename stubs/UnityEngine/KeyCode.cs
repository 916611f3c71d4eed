// Stand-in for the Unity engine (UnityEngine.KeyCode): the keys the games read.
namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        A = 97,
        D = 100,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }
}
