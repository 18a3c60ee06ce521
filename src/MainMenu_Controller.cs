using UnityEngine;

/// <summary>
/// Main menu: loads the unlock counters that the gameplay scene writes, and goes straight on to the
/// next level after the Next button.
/// </summary>
public class MainMenu_Controller : MonoBehaviour
{
    public static int[] objectiveUnlock = new int[3];
    public static int missionUnlock;

    void Start()
    {
        for (int i = 0; i < objectiveUnlock.Length; i++)
        {
            objectiveUnlock[i] = PlayerPrefs.GetInt("ObjectiveUnlock[" + i + "]");
        }
        missionUnlock = PlayerPrefs.GetInt("MissionUnlock");

        if (GameSceneController.nextLevelCheck)
        {
            GameSceneController.nextLevelCheck = false;
            LevelManager.SelectedLevel++;
            Application.LoadLevel("Gameplay");
        }
    }
}
