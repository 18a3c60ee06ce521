using UnityEngine;

/// <summary>
/// Sound and music settings, kept in PlayerPrefs; both are on until switched off.
/// </summary>
public class SoundControl : MonoBehaviour
{
    public static bool isSoundOn()
    {
        return PlayerPrefs.GetInt("Sound", 1) == 1;
    }

    public static bool isMusicOn()
    {
        return PlayerPrefs.GetInt("Music", 1) == 1;
    }
}
