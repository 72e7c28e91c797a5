// A plain stand-in for the Unity engine's UI, not the engine: it draws nothing and keeps the values.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
