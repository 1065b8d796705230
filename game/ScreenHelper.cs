/*
 * Converts screen fractions to pixels; for example, (0.5, 0.5) at 1920x1080 gives (960, 540).
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenHelper : MonoBehaviour
{
    public static Vector2 NormalViewPos(Vector2 pos)
    {
        return new Vector2(pos.x * Screen.width, pos.y * Screen.height);
    }
}
