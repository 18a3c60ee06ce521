using UnityEngine;

/// <summary>
/// The aim pointer; deltaOfPointer is how far it has been dragged.
/// </summary>
public class UI_Aim : MonoBehaviour
{
    public Vector2 deltaOfPointer;

    void Start()
    {
        GameController.Instance.uiaim = this;
    }
}
