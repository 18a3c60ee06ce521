/*
 * End-to-end tests of the gameplay flow: each loads a scene, sets static or serialized state,
 * presses buttons through ButtonPress or fires, then advances time and checks dialogs, cameras,
 * timer text, unlock counters and PlayerPrefs. LevelManager.SelectedLevel,
 * MainMenu_Controller.objectiveUnlock and Time.timeScale are static, so tests set them explicitly
 * rather than rely on earlier tests. Many checks sit just before and just after a threshold, such
 * as 2.9 s and 3.1 s for the objective dialog, so changing a run length moves an assertion to the
 * other side of it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
    [Fact]
    public void LevelSetupSwitchesOnTheSelectedLevelAndPlacesTheObjectiveCamera()
    {
        GameplayScene scene = Scenes.Load(1);
        // The gun choice is static and must be set before the frames run, so that level setup
        // switches on Guns[1] and switches off Guns[0].
        LevelManager.selectedGun = 1;
        Missions mission = scene.levelManager.mission[0];
        Frames.Run(3f);

        Assert.True(mission.currentMission.activeSelf);
        Assert.True(mission.Level[1].activeSelf);
        Assert.False(mission.Level[0].activeSelf);
        Assert.True(mission.objectiveObjects[1].activeSelf);
        Assert.Equal(mission.levelObjectiveText[1], scene.levelManager.autoTyping.GetComponent<Text>().text);
        Assert.Equal(mission.titles[1], scene.levelManager.objectiveTitle.text);
        Assert.Equal(mission.levelObjectiveSprite[1], scene.levelManager.levelObjectiveSpriteMain.GetComponent<Image>().sprite);
        Assert.False(scene.levelManager.Guns[0].activeSelf);
        Assert.True(scene.levelManager.Guns[1].activeSelf);
        Assert.True(scene.levelManager.objectiveCamera.gameObject.activeSelf);
        Assert.False(scene.levelManager.weaponCamera.activeSelf);
        // The objective camera must sit 2 up and 6 back from the level's target: a target at (0,
        // 0, 30) puts it at (0, 2, 24).
        Assert.Equal(scene.targets[1].transform.position + new Vector3(0f, 2f, -6f), scene.levelManager.objectiveCamera.position);
    }

    [Fact]
    public void TestModeOverridesTheSelection()
    {
        GameplayScene scene = Scenes.Load(1);
        // Test mode with testLevel 0 must win over the level 1 that Load(1) selects, and it writes
        // 0 back into SelectedLevel.
        scene.levelManager.istestMood = true;
        scene.levelManager.testLevel = 0;
        Frames.Run(1f);

        Assert.True(scene.levelManager.mission[0].Level[0].activeSelf);
        Assert.False(scene.levelManager.mission[0].Level[1].activeSelf);
        Assert.Equal(0, LevelManager.SelectedLevel);
    }

    [Fact]
    public void ObjectiveDialogueHandsOverToPlayAfterThreeSeconds()
    {
        GameplayScene scene = Scenes.Load(0);
        Missions mission = scene.levelManager.mission[0];
        Frames.Run(1f);
        scene.sceneController.ButtonPress("ObjectiveDialogue");
        // At 2.9 s after the press the HUD is still off. By 3.1 s play has taken over: weapon
        // camera on, objective camera and dialog off, level objects shown and the timer reading 56
        // seconds.
        Frames.Run(2.9f);
        Assert.False(scene.sceneController.UIHud.activeSelf);

        Frames.Run(0.2f);
        Assert.True(scene.sceneController.ObjectiveDia.GetComponent<UIElementAnimationController>().enabled);
        Assert.True(scene.sceneController.UIHud.activeSelf);
        Assert.True(scene.levelManager.weaponCamera.activeSelf);
        Assert.False(scene.levelManager.objectiveCamera.gameObject.activeSelf);
        Assert.False(scene.sceneController.ObjectiveDia.activeSelf);
        Assert.True(mission.levelObjects[0].activeSelf);
        Assert.False(mission.objectiveObjects[0].activeSelf);
        Assert.False(mission.Level[1].activeSelf);
        Assert.Equal("00 : 56", Scenes.Level(scene, 0).timerText.text);
    }

    [Fact]
    public void LevelTimerCountsDownThenFailsTheLevelAndStopsTime()
    {
        GameplayScene scene = Scenes.Load(0);
        LevelContol level = Scenes.Level(scene, 0);
        // A 3 s limit makes the countdown visible. The text reads 2 right after the press, 1 at
        // 1.5 s and the zero-padded 00 at 2.5 s, and the dialog waits one more second.
        // Single-digit counts are not padded, while zero is.
        level.LevelTime = 3;
        Frames.Run(1f);
        scene.sceneController.ButtonPress("ObjectiveDialogue");
        Assert.Equal("00 : 2", level.timerText.text);
        Frames.Run(1.5f);
        Assert.Equal("00 : 1", level.timerText.text);
        Frames.Run(1f);
        Assert.Equal("00 : 00", level.timerText.text);
        Assert.False(scene.sceneController.LevelFailedDia.activeSelf);

        Frames.Run(1f);
        Assert.True(scene.sceneController.LevelFailedDia.activeSelf);
        Assert.Equal(scene.levelManager.mission[0].levelHintText[0], scene.sceneController.levelfainedHintDetail.text);
        Assert.Equal(0, level.LevelTime);
        Frames.Run(2f);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void FireOnAnEnemyRunsTheBulletCamKillsAndCompletesTheLevel()
    {
        GameplayScene scene = Scenes.Load(0);
        // Gold starts at 500, and the level's reward of 120 must bring it to 620, while score
        // starts empty and becomes 300.
        PlayerPrefs.SetFloat("TotalGold", 500);
        Scenes.PastObjective(scene);
        ActionCamera cam = scene.actionCamera;
        // A non-zero pointer delta and an active scope let the test confirm that both are cleared
        // once the bullet cam ends.
        GameController.Instance.uiaim.deltaOfPointer = new Vector2(3f, 4f);
        GameController.Instance.inputContol.canvasScope.SetActive(true);
        cam.BulletInstTransform.LookAt(scene.targets[0].transform.Find("Body"));
        GameController.Instance.inputContol.Fire();
        Assert.True(cam.StartActionCamera);

        List<int> stages = new List<int>();
        // At most 1800 steps of 1/60 s (30 s) are run until the target dies. On every bullet-cam
        // frame, timeScale must equal the current stage's SteptimeScale, where CurrentStep is
        // 1-based into actioncamsettings.
        for (int i = 0; i < 60 * 30 && !scene.targets[0].Dead; i++)
        {
            Frames.Step(1f / 60);
            if (!cam.StartActionCamera)
                continue;
            ActionCamera.ActionCamSettings stage = cam.actioncamsettings[cam.CurrentStep - 1];
            Assert.Equal(stage.SteptimeScale, Time.timeScale);
            if (cam.CurrentStep > 1)
                Assert.Equal(stage.BulletSpeed, cam.bulletTravel.BulletSpeed);
            Assert.True(cam.Camera.activeSelf);
            Assert.False(cam.MainCamera.GetComponent<Camera>().enabled);
            if (stages.Count == 0 || stages[stages.Count - 1] != cam.CurrentStep)
            {
                stages.Add(cam.CurrentStep);
                // On entering steps 2 to 5, the distance travelled must exceed the previous
                // stage's Stepdistance as a percentage of ShotDistance: with a ShotDistance of 40
                // and a Stepdistance of 25, more than 10.
                if (cam.CurrentStep > 1 && cam.CurrentStep < 6)
                    Assert.True(cam.Traveldistance > cam.ShotDistance * cam.actioncamsettings[cam.CurrentStep - 2].Stepdistance / 100);
            }
        }
        // Every stage from 1 to 6 must be seen once, in order, with none skipped or repeated.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, stages);
        Assert.True(scene.targets[0].Dead);
        Assert.Equal(1, GameController.Instance.levelControl.Killcount);

        // The main camera stays off at 1.9 scaled seconds and is back on by 2.05, when scope,
        // action camera and pointer delta are also reset.
        Scenes.RunScaled(1.9f);
        Assert.False(cam.MainCamera.GetComponent<Camera>().enabled);
        Scenes.RunScaled(0.15f);
        Assert.True(cam.MainCamera.GetComponent<Camera>().enabled);
        Assert.False(cam.Camera.activeSelf);
        Assert.False(GameController.Instance.inputContol.canvasScope.activeSelf);
        Assert.Equal(Vector2.zero, GameController.Instance.uiaim.deltaOfPointer);

        // Up to 3600 steps (60 s) are allowed for completion to stop time, which is the signal
        // that the complete dialog and rewards are in place.
        for (int i = 0; i < 60 * 60 && Time.timeScale != 0; i++)
            Frames.Step(1f / 60);
        Assert.True(scene.sceneController.levelComplete.activeSelf);
        Assert.Equal("120", scene.sceneController.goldText.text);
        Assert.Equal("300", scene.sceneController.scoreText.text);
        Assert.Equal(620f, PlayerPrefs.GetFloat("TotalGold"));
        Assert.Equal(300f, PlayerPrefs.GetFloat("TotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("ObjectiveUnlock[0]"));
    }

    [Fact]
    public void FireWithNoEnemyInLineAlertsShootersAndSendsOthersRunning()
    {
        GameplayScene scene = Scenes.Load(1);
        Transform level = scene.levelManager.mission[0].Level[1].transform;
        ShipEnemy walker = GameplayScene.Enemy("Walker", type.Walker, level, new Vector3(-4f, 0f, 30f), Vector3.zero);
        Scenes.Level(scene, 1).enemies = new GameObject[] { scene.targets[1].gameObject, walker.gameObject };
        Scenes.PastObjective(scene);
        scene.actionCamera.BulletInstTransform.LookAt(new Vector3(0f, 100f, 100f));
        GameController.Instance.inputContol.Fire();
        Frames.Run(0.9f);
        Assert.False(scene.targets[1].Alerted);

        Frames.Run(0.2f);
        ShipEnemy shooter = scene.targets[1];
        Assert.False(scene.actionCamera.StartActionCamera);
        Assert.True(shooter.Alerted);
        Assert.True(shooter.GetComponent<Animator>().GetBool("isShooting"));
        Assert.True(walker.GetComponent<Animator>().GetBool("isRun"));
        Assert.Equal(walker.runSpeed, walker.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        Assert.True(scene.hostages[1].GetComponent<Animator>().GetBool("isRun"));
        Assert.Equal(scene.hostages[1].runPoint.position, scene.hostages[1].GetComponent<UnityEngine.AI.NavMeshAgent>().destination);
        Frames.Run(1f);
        Assert.True(scene.player.hitPoints < 100f);
    }

    [Fact]
    public void ObjectiveAndMissionUnlocksMoveOnceAndRatingShowsOnOddLevels()
    {
        GameplayScene scene = Scenes.Load(0);
        Frames.Run(1f);
        // Level 9 with both counters at 9 is a completion that must advance the mission counter to
        // 1 without touching objective counter 1, even when played twice.
        PlayerPrefs.SetInt("ObjectiveUnlock[0]", 9);
        MainMenu_Controller.objectiveUnlock = new int[] { 9, 0, 0 };
        LevelManager.SelectedLevel = 9;
        StringWriter output = new StringWriter();
        // Console output is captured so the rating prompt can be looked for in the printed text.
        System.Console.SetOut(output);
        try
        {
            for (int replay = 0; replay < 2; replay++)
            {
                // Each completion starts from timeScale 1, since a finished level is expected to
                // leave time stopped.
                Time.timeScale = 1;
                scene.sceneController.isLevelComplete = true;
                Frames.Run(5f);
                Assert.Equal(0, MainMenu_Controller.objectiveUnlock[1]);
                Assert.Equal(1, MainMenu_Controller.missionUnlock);
                Assert.Equal(1, PlayerPrefs.GetInt("MissionUnlock"));
            }
            Assert.DoesNotContain("rate us", output.ToString());

            LevelManager.selectedMission = 1;
            LevelManager.SelectedLevel = 0;
            Time.timeScale = 1;
            scene.sceneController.isLevelComplete = true;
            Frames.Run(5f);
            // Completing level 0 of the next mission must raise its objective counter to 1 and
            // print the rating prompt, which the two level 9 runs did not.
            Assert.Equal(1, MainMenu_Controller.objectiveUnlock[1]);
            Assert.Equal(1, PlayerPrefs.GetInt("ObjectiveUnlock[1]"));
            Assert.Contains("rate us", output.ToString());

            // Replaying mission 1's level 0 while mission 3's counter is still 0 unlocks nothing.
            LevelManager.selectedMission = 0;
            Time.timeScale = 1;
            scene.sceneController.isLevelComplete = true;
            Frames.Run(5f);
            Assert.Equal(new[] { 9, 1, 0 }, MainMenu_Controller.objectiveUnlock);
            Assert.Equal(1, MainMenu_Controller.missionUnlock);
        }
        finally
        {
            // Standard output is restored to an auto-flushing writer so later output does not keep
            // going into the StringWriter.
            System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        }
    }

    [Fact]
    public void PauseResumeAndSceneButtons()
    {
        GameplayScene scene = Scenes.Load(1);
        Frames.Run(1f);
        GameSceneController gsc = scene.sceneController;
        // Pausing stops time and shows the hint for level 1. Resume must restore timeScale 1 and
        // hide the dialog.
        gsc.ButtonPress("Pause");
        Assert.True(gsc.PauseDia.activeSelf);
        Assert.Equal(scene.levelManager.mission[0].levelHintText[1], gsc.pauseHintDetail.text);
        Assert.Equal(0f, Time.timeScale);
        gsc.ButtonPress("Resume");
        Assert.False(gsc.PauseDia.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        gsc.ButtonPress("Home");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        gsc.ButtonPress("Replay");
        Assert.Equal("Gameplay", Application.loadedLevelName);
        gsc.ButtonPress("Next");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Frames.Step(1f / 60);
        // One step after Next, the scene controller compares false, so Next has to work through
        // the static nextLevelCheck flag, not the controller.
        Assert.False(gsc);

        new GameObject("MainMenu").AddComponent<MainMenu_Controller>();
        Frames.Step(1f / 60);
        // The expected level 2 is one past the level 1 this scene loaded. The new main menu must
        // read the flag, load Gameplay and clear the flag.
        Assert.Equal(2, LevelManager.SelectedLevel);
        Assert.Equal("Gameplay", Application.loadedLevelName);
        Assert.False(GameSceneController.nextLevelCheck);
    }

    [Fact]
    public void ZoomSliderSetsTheWeaponZoomAndRoundedText()
    {
        GameplayScene scene = Scenes.Load(0);
        Frames.Run(0.5f);
        scene.sceneController.fovSlider.value = 3.6f;
        // The stored zoom keeps the raw 3.6, while the label rounds it to a whole number shown
        // with two decimals: 3.6 gives X 4.00.
        scene.sceneController.ZoomFOVSlider();
        Assert.Equal(3.6f, GameController.Instance.weaponBehave.zoomFOV);
        Assert.Equal("X 4.00", scene.sceneController.SliderText.text);
    }

    [Fact]
    public void ShootingAnInnocentFailsTheLevelWithTheInnocentHintOnce()
    {
        GameplayScene scene = Scenes.Load(0);
        Scenes.PastObjective(scene);
        scene.actionCamera.BulletInstTransform.LookAt(scene.hostages[0].transform);
        GameController.Instance.inputContol.Fire();
        // After 3.2 s, hitting a hostage must fail the level with the innocent hint and clear the
        // static isInnoscent flag. A second LevelFailed then shows the normal hint for level 0.
        Frames.Run(3.2f);

        Assert.True(scene.sceneController.LevelFailedDia.activeSelf);
        Assert.StartsWith("Oh thats innocent", scene.sceneController.levelfainedHintDetail.text);
        Assert.False(RoumerWalk.isInnoscent);
        scene.sceneController.LevelFailed(0f);
        Frames.Step(1f / 60);
        Assert.Equal(scene.levelManager.mission[0].levelHintText[0], scene.sceneController.levelfainedHintDetail.text);
    }

    [Fact]
    public void SmallCallsStoreTheLevelDetectAndRotate()
    {
        Scenes.Load(0);
        // LeveL stores its argument, and NextLevel both stores its argument and loads Gameplay.
        new GameObject("Button").AddComponent<levelSelection>().LeveL(3);
        Assert.Equal(3, LevelManager.SelectedLevel);
        new GameObject("Menu").AddComponent<LevelManager>().NextLevel(2);
        Assert.Equal(2, LevelManager.SelectedLevel);
        Assert.Equal("Gameplay", Application.loadedLevelName);

        GameObject hitBox = new GameObject("HitBox");
        SphereCollider sphere = hitBox.AddComponent<SphereCollider>();
        // doDetect(2, false, true) must set the sphere's radius to 2 and switch the collider off.
        hitBox.AddComponent<HitPoint>().doDetect(2f, false, true);
        Assert.Equal(2f, sphere.radius);
        Assert.False(sphere.enabled);

        csRotate rotate = new GameObject("Prop").AddComponent<csRotate>();
        rotate.YRotateSpeed = 90f;
        // One 1/60 s step with a speed of 90 must turn forward from (0, 0, 1) to (1, 0, 0), which
        // is a full 90 degrees about Y in a single frame.
        Frames.Step(1f / 60);
        Assert.True(Vector3.Distance(new Vector3(1f, 0f, 0f), rotate.transform.forward) < 1e-4f);
    }
}
