// Stand-in for the screen-fade prefab's script: fades from a colour over the given seconds, then
// removes itself. Nothing is drawn.
using System.Collections;
using UnityEngine;

public class LevelLoadFade : MonoBehaviour
{
    public Color fadeColor;

    public void FadeAndLoadLevel(Color color, float fadeLength, bool fadeIn)
    {
        StartCoroutine(Fade(color, fadeLength));
    }

    IEnumerator Fade(Color color, float fadeLength)
    {
        fadeColor = color;
        for (float t = 0; t < fadeLength; t += Time.deltaTime)
        {
            fadeColor.a = Mathf.Lerp(1f, 0f, t / fadeLength);
            yield return null;
        }
        Destroy(gameObject);
    }
}
