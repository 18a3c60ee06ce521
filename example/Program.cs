// The start: does the engine's part for the Gameplay scene and plays one level as a player would.
// Usage: dotnet run --project example -- [level]
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // The level is selected before Build, so the choice is in place before any scene object
        // exists. With no argument, level 0 is chosen; an argument that is not a number makes
        // int.Parse throw.
        new GameObject("Level button").AddComponent<levelSelection>().LeveL(args.Length > 0 ? int.Parse(args[0]) : 0);
        GameplayScene scene = GameplayScene.Build();
        GameSceneController gsc = scene.sceneController;

        Frames.Run(2.5f);
        Console.WriteLine("== Objective: " + scene.levelManager.objectiveTitle.text);
        Console.WriteLine("== Briefing: " + scene.levelManager.autoTyping.GetComponent<Text>().text);

        // Closes the briefing by the same button name the scene uses.
        gsc.ButtonPress("ObjectiveDialogue");
        Frames.Run(5f);
        LevelContol level = GameController.Instance.levelControl;
        Console.WriteLine("== Timer: " + level.timerText.text);

        Transform gunPoint = scene.actionCamera.BulletInstTransform;
        // Aims at the enemy's Body child, the hit sphere 1 m above its feet, so Fire's raycast
        // meets an EnemyBody and starts the bullet cam.
        gunPoint.LookAt(scene.levelManager.mainTargetEnemy.Find("Body"));
        Console.WriteLine("== Fire at " + scene.levelManager.mainTargetEnemy.name);
        GameController.Instance.inputContol.Fire();
        // The loop runs at most 60 × 180 = 10,800 steps of 1/60 s, which is 180 simulated seconds.
        // It stops early once a result dialogue is showing and time is frozen at 0.
        for (int i = 0; i < 60 * 180 && !((gsc.levelComplete.activeSelf || gsc.LevelFailedDia.activeSelf) && Time.timeScale == 0); i++)
            Frames.Step(1f / 60);

        Console.WriteLine(gsc.levelComplete.activeSelf ? "== Level complete" : "== Level failed: " + gsc.levelfainedHintDetail.text);
        Console.WriteLine("Kills: " + level.Killcount + " of " + level.totalKill);
        Console.WriteLine("Gold: " + gsc.goldText.text + "  Score: " + gsc.scoreText.text);
        // A key that was never saved reads as 0.
        Console.WriteLine("Total gold: " + PlayerPrefs.GetFloat("TotalGold") + "  Total score: " + PlayerPrefs.GetFloat("TotalScore"));
        Console.WriteLine("Objectives unlocked: " + string.Join(", ", MainMenu_Controller.objectiveUnlock) + "  Missions unlocked: " + MainMenu_Controller.missionUnlock);
    }
}
