// Stand-in for the Unity engine (UnityEngine.Material): named after its shader.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(Shader shader)
        {
            name = shader.name;
        }
    }
}
