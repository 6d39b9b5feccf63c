using UnityEngine;

/// <summary>
/// Plays the body's animation by name; aniName is the one playing.
/// </summary>
public class SimpleAni : MonoBehaviour
{
    public string aniName;

    public void playAni(string name, bool loop)
    {
        aniName = name;
    }
}
