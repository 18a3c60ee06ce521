/*
 * Tests for enemy behaviour in the gameplay scene: each test loads a scene with Scenes.Load, adds
 * or tunes ShipEnemy objects, advances simulated time with Frames.Run, Frames.Step or
 * Scenes.RunScaled, and checks animator flags, NavMeshAgent state, parenting, hit points and
 * dialogs. The runs are split so that each assertion falls inside a time window, and the windows
 * add up. Moving one run shifts every later window.
 */
using Greyman;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// The driver starts parented to the car with its agent off. Summing the runs gives 12.3 s
    /// (driver unparented, root motion on, door still shut), 13.1 s (door open, case hidden), 15.4
    /// s (case shown), 16.4 s (door shut again) and 17.4 s (agent back on, root motion off).
    /// </summary>
    [Fact]
    public void EnemiesStartWalkingSmokingLeavingTheCarAndTakingTheCase()
    {
        GameplayScene scene = Scenes.Load(0);
        Transform level = scene.levelManager.mission[0].Level[0].transform;
        ShipEnemy patrol = GameplayScene.Enemy("Patrol", type.Shooter, level, new Vector3(10f, 0f, 30f), Vector3.zero);
        // StayTime of 1 s makes the patrol leave its first waypoint early enough to be heading for
        // the second by the 3.2 s check.
        patrol.AlertMotions = ShipEnemy.AlertBehaviour.CHANGE_POSITIONS;
        patrol.StayTime = 1f;
        ShipEnemy smoker = GameplayScene.Enemy("Smoker", type.Smoker, level, new Vector3(-10f, 0f, 30f), Vector3.zero);
        GameObject car = GameplayScene.Make("Car", level, new Vector3(20f, 0f, 30f));
        car.AddComponent<AutomaticDoorSystem>().carDoor = car.AddComponent<Animator>();
        ShipEnemy driver = GameplayScene.Enemy("Driver", type.Walker, car.transform, new Vector3(20f, 0f, 30f), Vector3.zero);
        driver.breifCase = ShipEnemy.BreifCaseType.InCar;
        driver.GetComponent<NavMeshAgent>().enabled = false;
        ShipEnemy receiver = GameplayScene.Enemy("Receiver", type.Walker, level, new Vector3(-20f, 0f, 30f), Vector3.zero);
        receiver.breifCase = ShipEnemy.BreifCaseType.Receiver;
        receiver.BreifCase = GameplayScene.Make("Briefcase", receiver.transform, new Vector3(-20f, 1f, 30f), false);

        // By 3.2 s the scene's first target must stand exactly on its first waypoint, still
        // walking, and the smoker's animator layer 1 must be at full weight.
        Frames.Run(3.2f);
        ShipEnemy walker = scene.targets[0];
        Assert.Equal(walker.CurrentWaypoints[0], walker.transform.position);
        Assert.True(walker.GetComponent<Animator>().GetBool("isWalk"));
        Assert.Equal(patrol.CurrentWaypoints[1], patrol.GetComponent<NavMeshAgent>().destination);
        Assert.True(smoker.GetComponent<Animator>().GetBool("isSmoking"));
        Assert.Equal(1f, smoker.GetComponent<Animator>().GetLayerWeight(1));

        Frames.Run(9.1f);
        Assert.Null(driver.transform.parent);
        Assert.True(driver.GetComponent<Animator>().applyRootMotion);
        Assert.False(car.GetComponent<Animator>().GetBool("Open"));
        Frames.Run(0.8f);
        Assert.True(car.GetComponent<Animator>().GetBool("Open"));
        Assert.False(receiver.BreifCase.activeSelf);
        Frames.Run(2.3f);
        Assert.True(receiver.BreifCase.activeSelf);
        Frames.Run(1f);
        Assert.False(car.GetComponent<Animator>().GetBool("Open"));
        Frames.Run(1f);
        Assert.True(driver.GetComponent<NavMeshAgent>().enabled);
        Assert.False(driver.GetComponent<Animator>().applyRootMotion);
    }

    [Fact]
    public void AlertedShooterHitsThePlayerAtItsFireRateUntilTheLevelFails()
    {
        GameplayScene scene = Scenes.Load(1);
        Frames.Run(1f);
        // With hit points set to 1, the checks show one hit of 0.5 landing within 0.3 scaled
        // seconds and a second by 0.5 s. The failed dialog appears only after 1.1 s more.
        scene.player.hitPoints = 1f;
        scene.targets[1].doFire();
        Scenes.RunScaled(0.3f);
        Assert.Equal(0.5f, scene.player.hitPoints);
        Scenes.RunScaled(0.2f);
        Assert.Equal(0f, scene.player.hitPoints);
        Assert.False(scene.sceneController.LevelFailedDia.activeSelf);
        Scenes.RunScaled(1.1f);
        Assert.True(scene.sceneController.LevelFailedDia.activeSelf);
    }

    [Fact]
    public void BlockedShotMakesTheShooterAFollower()
    {
        GameplayScene scene = Scenes.Load(1);
        // Scaling the shooter's position by 0.5 puts the crate midway between the world origin and
        // the shooter. Its radius of 2 is meant to block the shot, so the shooter switches to
        // FOLLOWER and the player keeps all 100 hit points.
        GameplayScene.Make("Crate", null, scene.targets[1].transform.position * 0.5f).AddComponent<SphereCollider>().radius = 2f;
        Frames.Run(1f);
        scene.targets[1].doFire();
        Scenes.RunScaled(0.3f);
        Assert.Equal(ShipEnemy.AlertBehaviour.FOLLOWER, scene.targets[1].AlertMotions);
        Assert.Equal(100f, scene.player.hitPoints);
    }

    [Fact]
    public void DeadEnemyCountsOnceLeavesARagdollAndDropsItsGun()
    {
        GameplayScene scene = Scenes.Load(1);
        OffScreenIndicator indicator = new GameObject("Indicator").AddComponent<OffScreenIndicator>();
        ShipEnemy enemy = scene.targets[1];
        enemy.showOffScreen = true;
        GameObject ragdoll = GameplayScene.Make("Ragdoll", null, Vector3.zero);
        // The spine carries the Ragdoll tag and a Rigidbody, so the spawned replacement can later
        // be found by tag and its velocity read.
        GameObject spine = GameplayScene.Make("Spine", ragdoll.transform, new Vector3(0f, 1f, 0f));
        spine.tag = "Ragdoll";
        spine.AddComponent<Rigidbody>();
        Frames.Prefab(ragdoll);
        enemy.deadReplacement = ragdoll;
        Frames.Run(1f);
        Assert.Contains(enemy.transform, indicator.targets);

        HitPoint body = enemy.transform.Find("Body").GetComponent<HitPoint>();
        // Three hits take 150 health to 0, and the kill counter must still read 1, not one per
        // hit.
        enemy.TotalHelath = 150f;
        body.ApplyDamage();
        Assert.True(enemy.Alerted);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Alerted"));
        body.ApplyDamage();
        body.ApplyDamage();
        Assert.Equal(1, GameController.Instance.levelControl.Killcount);
        Assert.Equal(0f, enemy.TotalHelath);
        // The away direction and the gun reference are taken before the step, because the enemy is
        // gone once the frame runs.
        Vector3 away = enemy.transform.position - scene.player.transform.position;
        GameObject gun = enemy.GunObject;
        // A single 1/60 s step lets the removal take effect. After it the enemy compares false,
        // the ragdoll moves away from the player, and the gun is loose with a Rigidbody and a
        // convex collider.
        Frames.Step(1f / 60);

        Assert.False(enemy);
        Assert.True(Vector3.Dot(GameObject.FindGameObjectWithTag("Ragdoll").GetComponent<Rigidbody>().velocity, away) > 0f);
        Assert.True(gun);
        Assert.Null(gun.transform.parent);
        Assert.True(gun.GetComponent<Rigidbody>());
        Assert.True(gun.GetComponent<MeshCollider>().convex);
        Assert.DoesNotContain(enemy.transform, indicator.targets);
    }

    [Fact]
    public void BulletCamFreezesEnemiesButShooters()
    {
        GameplayScene scene = Scenes.Load(0);
        ShipEnemy shooter = GameplayScene.Enemy("Shooter", type.Shooter, scene.levelManager.mission[0].Level[0].transform, new Vector3(5f, 0f, 30f), Vector3.zero);
        Frames.Run(1f);
        ShipEnemy walker = scene.targets[0];
        // The walker's position is saved before the bullet cam starts. Half a second later it must
        // be unchanged with its animator off, while the shooter's animator stays on.
        Vector3 at = walker.transform.position;
        scene.actionCamera.StartActionCamera = true;
        Frames.Run(0.5f);

        Assert.Equal(at, walker.transform.position);
        Assert.False(walker.GetComponent<Animator>().enabled);
        Assert.True(shooter.GetComponent<Animator>().enabled);
    }
}
