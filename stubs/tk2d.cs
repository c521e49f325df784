// Stand-in for 2D Toolkit (tk2d), the sprite and text plug-in: the components these scripts touch, holding their
// values; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dClippedSprite : MonoBehaviour
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

/// <summary>A tap on it sends its message to the object wired to it; the host's "tap" does that.</summary>
public class tk2dButton : MonoBehaviour { }
