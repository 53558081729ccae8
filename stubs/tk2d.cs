// Stand-in for the 2D Toolkit: buttons that the host presses and releases, and text, sprites and
// animations that keep what they were last given.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);
    public event ButtonHandlerDelegate ButtonDownEvent;
    public event ButtonHandlerDelegate ButtonUpEvent;

    public void Hold(bool down) => (down ? ButtonDownEvent : ButtonUpEvent)?.Invoke(this);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dSprite : MonoBehaviour
{
    public string spriteName { get; private set; }
    public void SetSprite(string name) => spriteName = name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string clipName { get; private set; }
    public void Play(string name) => clipName = name;
}

public class tk2dTileMap : MonoBehaviour { }
