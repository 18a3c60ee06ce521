using UnityEngine;

/// <summary>
/// Opens and shuts the car door for an enemy getting out of the car.
/// </summary>
public class AutomaticDoorSystem : MonoBehaviour
{
    public Animator carDoor;

    void Start()
    {
        GameController.Instance.AMDSystem = this;
    }

    public void OpenDoor()
    {
        carDoor.SetBool("Open", true);
    }

    public void CloseDoor()
    {
        carDoor.SetBool("Open", false);
    }
}
