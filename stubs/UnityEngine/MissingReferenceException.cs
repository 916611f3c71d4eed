// Stand-in for the Unity engine (UnityEngine.MissingReferenceException): thrown on access to a destroyed object.
namespace UnityEngine
{
    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
