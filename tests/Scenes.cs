using UnityEngine;
using Xunit;

// The engine stand-in's scene, time and PlayerPrefs are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scenes
{
    // A fresh Gameplay scene for the given level of mission 1, with nothing saved.
    public static GameplayScene Load(int level)
    {
        PlayerPrefs.DeleteAll();
        MainMenu_Controller.objectiveUnlock = new int[3];
        MainMenu_Controller.missionUnlock = 0;
        RoumerWalk.isInnoscent = false;
        GameSceneController.nextLevelCheck = false;
        LevelManager.SelectedLevel = level;
        LevelManager.selectedMission = 0;
        LevelManager.selectedGun = 0;
        return GameplayScene.Build();
    }

    public static LevelContol Level(GameplayScene scene, int level)
    {
        return scene.levelManager.mission[0].Level[level].GetComponent<LevelContol>();
    }

    // Sets the level up and dismisses the objective dialogue.
    public static void PastObjective(GameplayScene scene)
    {
        Frames.Run(1f);
        scene.sceneController.ButtonPress("ObjectiveDialogue");
        Frames.Run(3.5f);
    }

    // Runs frames until the game's own clock has moved on by the given seconds.
    public static void RunScaled(float seconds)
    {
        float end = Time.time + seconds;
        for (int i = 0; i < 60 * 300 && Time.time < end; i++)
            Frames.Step(1f / 60);
    }
}
