/*
 * Holds one level's rewards, its enemy and bystander lists, the objective-camera offset and the
 * time limit. Start moves the player to the spawn point and registers the player and this
 * component on the shared GameController, where LevelManager reads the camera offset and
 * GameSceneController reads the rewards. Countdown, started from the objective dialog button,
 * ticks once a second of scaled time and flags a level failure when it runs out. FireAlertRun
 * makes the listed enemies and hostages react after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelContol : MonoBehaviour {
    public Transform playerPostion;
    public Transform player;


    public float levelGold,levelScore;
    public GameObject[] enemies;
    public GameObject[] roumer;
    public int Killcount, totalKill;
    GameObject[] currentEnemies;
    GameObject[] currentRoumer;

    public float camX, camY, camZ;

    public int LevelTime;

    public Text timerText;

    public Vector3 lastCameraPos;


    // Use this for initialization
    void Start () {
        player.position = playerPostion.position;
        Singleton<GameController>.Instance.L_Manager.playerPositionMain = player;
        Singleton<GameController>.Instance.levelControl = this;

        // These are element-wise copies made at Start, and the fire loops skip any entry that
        // compares equal to null.
        currentEnemies = new GameObject[enemies.Length];


        for (int i = 0; i < enemies.Length; i++)
        {
            currentEnemies[i] = enemies[i];
        }

        currentRoumer = new GameObject[roumer.Length];

        for (int i = 0; i < roumer.Length; i++)
        {
            currentRoumer[i] = roumer[i];
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
    }
    public void LevelTimeCountDown()
    {
        StartCoroutine(Countdown(LevelTime));
    }

    IEnumerator Countdown(int time)
    {
        // With LevelTime at 3, the text shows 00 : 2, then 00 : 1, then 00 : 00, one second apart;
        // the loop then ends and the failure flag is set.
        while (time > 0)
        {
            time--;
            if (time > 0)
                timerText.text = ("00 : " + time);
            else
            {
                timerText.text = ("00 : 00");
            }
            yield return new WaitForSeconds(1f);
            
            if (time < 1)
            {
                LevelTime = time;
            }
        }
        Singleton<GameController>.Instance.GS_Controller.isLevelFailed = true;
        Debug.Log("Countdown Complete!");
    }

    public void FireAlertRun(float sec)
    {
        StartCoroutine(EnemiesRunWhenFire(sec));
        StartCoroutine(RoumerRunWhenFire(sec));
    }

    IEnumerator EnemiesRunWhenFire(float sec)
    {
        yield return new WaitForSeconds(sec);
        // The loop bound comes from enemies, which has the same length as the copy made in Start.
        for (int i = 0; i < enemies.Length; i++)
        {
            if (currentEnemies[i] != null)
            {
                var enemybehave = currentEnemies[i].GetComponent<ShipEnemy>();
                if (enemybehave != null)
                {
                    enemybehave.GetComponent<Animator>().SetTrigger("Hit_1");
                    // Every enemy first gets the Hit_1 trigger; shooters then fire and all other
                    // enemy types run.
                    if (enemybehave.enemy_Type.Equals(type.Shooter))
                    {
                        enemybehave.doFire();
                    }
                    else
                    {
                        enemybehave.doRun();
                    }
                }
            }
        }
    }

    IEnumerator RoumerRunWhenFire(float sec)
    {
        yield return new WaitForSeconds(sec);
        print("it is calling to run of roumer........................");
        for (int i = 0; i < roumer.Length; i++)
        {
            if (currentRoumer[i] != null)
            {
                RoumerWalk roumerbehave = currentRoumer[i].GetComponent<RoumerWalk>();

                if (roumerbehave != null)
                {
                    roumerbehave.GetComponent<Animator>().SetTrigger("Hit_1");
                    // Only hostages run, while other bystander types just receive the trigger.
                    if (roumerbehave.R_Type.Equals(RoumerType.Hostage))
                    {
                        roumerbehave.DoRunRoumer();
                    }
                }
            }
        }
    }

}
