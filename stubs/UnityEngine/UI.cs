// Stand-in for the Unity engine, not Unity's code: UI elements hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
        public virtual Texture mainTexture => null;
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => color = targetColor;
    }

    public class Text : Graphic { public string text; }
    public class Image : Graphic { public Sprite sprite; }

    public class RawImage : Graphic
    {
        public Texture texture;
        public override Texture mainTexture => texture;
    }

    public class LayoutElement : Component { public float preferredWidth; }
}
