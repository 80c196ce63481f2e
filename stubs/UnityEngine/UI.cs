// Stand-in for Unity's UI module (UnityEngine.UI): the image and button state the game's scripts use.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp(value, 0, 1);
        }
    }

    public class Button : MonoBehaviour
    {
        public Image image => GetComponent<Image>();
    }
}
