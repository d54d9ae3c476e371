// Stand-in for the mobile controls' touch pad: an area of the screen read from Input.touches.
using UnityEngine;

[System.Serializable]
public class TouchScreenVal
{
    public Rect touchZone;
    public Texture2D texture;
    Vector2 lastPosition;
    bool held;

    Touch? Finger()
    {
        foreach (var touch in Input.touches)
            if (touchZone.Contains(touch.position)) return touch;
        return null;
    }

    // How far the finger moved since the last frame; zero on its first frame.
    public Vector2 OnDragDirection(bool _)
    {
        var finger = Finger();
        var drag = finger != null && held ? finger.Value.position - lastPosition : Vector2.zero;
        held = finger != null;
        if (held) lastPosition = finger.Value.position;
        return drag;
    }

    // Where the finger is from the centre of the area, each axis -1 to 1.
    public Vector2 OnTouchDirection(bool _)
    {
        var finger = Finger();
        if (finger == null) return Vector2.zero;
        var offset = finger.Value.position - touchZone.center;
        return new Vector2(offset.x / (touchZone.width / 2), offset.y / (touchZone.height / 2));
    }

    public void Draw() { GUI.DrawTexture(touchZone, texture); }
}
