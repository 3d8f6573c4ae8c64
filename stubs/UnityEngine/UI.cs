// Stand-in for the Unity engine's UI package (UnityEngine.UI): texts, images, sliders and the
// scrolling rect, holding their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        float m_fillAmount = 1;
        public Color color { get; set; } = Color.white;

        public float fillAmount
        {
            get => m_fillAmount;
            set => m_fillAmount = Mathf.Clamp(value, 0, 1);
        }
    }

    public class Slider : MonoBehaviour
    {
        float m_value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;

        public float value
        {
            get => m_value;
            set => m_value = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    /// <summary>
    /// Each LateUpdate moves the content by the velocity, which slows by decelerationRate per
    /// second and stops under 1, as Unity's inertia.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public Transform content;
        public Vector2 velocity { get; set; }
        public float decelerationRate = 0.135f;

        void LateUpdate()
        {
            float dt = Engine.FrameTime;
            Vector2 v = velocity * (float)System.Math.Pow(decelerationRate, dt);
            velocity = new Vector2(Mathf.Abs(v.x) < 1 ? 0 : v.x, Mathf.Abs(v.y) < 1 ? 0 : v.y);
            content.position += (Vector3)(velocity * dt);
        }
    }
}
