// Stand-in for the Unity engine (UnityEngine.Shader): a named placeholder.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private Shader()
        {
        }

        /// <summary>Always finds one: a placeholder shader with that name.</summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }
}
