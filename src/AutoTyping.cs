using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types MyString into the Text on this object one letter at a time, starting over when MyString
/// changes.
/// </summary>
public class AutoTyping : MonoBehaviour
{
    public string MyString;
    public float letterPause = 0.05f;
    string typing;
    int letters;
    float timer;

    void Update()
    {
        if (MyString != typing)
        {
            typing = MyString;
            letters = 0;
        }
        if (typing == null || letters >= typing.Length)
            return;

        timer += Time.deltaTime;
        if (timer >= letterPause)
        {
            timer = 0;
            letters++;
            GetComponent<Text>().text = typing.Substring(0, letters);
        }
    }
}
