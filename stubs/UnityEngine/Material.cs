// Stand-in for the Unity engine (UnityEngine.Material): a shader reference.
namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            if (shader != null)
            {
                name = shader.name;
            }
        }
    }
}
