// Stand-in for NGUI's widgets (a UI library): UIRect, UIWidget, UILabel, UISprite, UITexture,
// NGUIText, UIProgressBar and UISpriteAnimation. They keep the state that the game reads and
// writes; nothing is drawn.
using UnityEngine;

/// <summary>
/// Base of everything with an alpha. A widget's alpha is its color's alpha.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>
    /// The nearest UIRect on an ancestor, or null.
    /// </summary>
    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect rect = t.GetComponent<UIRect>();
                if (rect != null)
                {
                    return rect;
                }
            }
            return null;
        }
    }
}

public class UIWidget : UIRect
{
    [SerializeField]
    private Color mColor = Color.white;

    public int depth;

    public int width = 100;

    public int height = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }
}

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline
    }

    [SerializeField]
    private string mText = "";

    public int fontSize = 16;

    public int spacingX;

    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

    public Effect effectStyle = Effect.None;

    public Color effectColor = Color.black;

    public Vector2 effectDistance = Vector2.one;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>
/// A bar whose value stays within 0..1.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    [SerializeField]
    private float mValue = 1f;

    public UIWidget foregroundWidget;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

/// <summary>
/// Cycles a sprite's frames; here only whether it plays is kept.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
    }
}
