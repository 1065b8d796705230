using System;
using UnityEngine;

[Serializable]
public class ScreenHelper : MonoBehaviour
{
    public static Vector2 NormalViewPos(Vector2 pos)
    {
        Vector2 value;
        value = default(Vector2);
        value = new Vector2(pos.x * Screen.width, pos.y * Screen.height);
        return value;
    }
}
