/*
 * Runs the gameplay scene's end states and in-game buttons. Start registers this component on the
 * shared GameController and starts or stops the music. Update turns the public isLevelFailed and
 * isLevelComplete flags into one run of the failure or completion coroutine and clears each flag.
 * Both end coroutines wait, show their dialog, play a clip, fill in hint or reward data from the
 * level manager and level control registered on the same GameController, and then set
 * Time.timeScale to 0. The objective dialog button starts the level timer and, through
 * tailCallingofObjects, swaps the objective camera for the weapon camera and enables only the
 * selected level's objects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSceneController : MonoBehaviour {
    public GameObject LevelFailedDia, levelComplete;
    /// <summary>
    /// These flags are raised from outside, by LevelContol's countdown and by innocentKill here,
    /// and Update consumes and resets each one on the next frame.
    /// </summary>
    public bool isLevelFailed, isLevelComplete;
    /// <summary>
    /// These are filled only by LevelCompleted, as the PlayerPrefs totals plus this level's reward.
    /// </summary>
    public float totalGold,totalScore;
    public Text goldText, scoreText,headShotText;
    float CurrentEarnGold, CurrentEarnScore;
    public GameObject PauseDia;
    /// <summary>
    /// The Next button sets this just before loading MainMenu; because it is static it still holds
    /// its value once that scene starts.
    /// </summary>
    public static bool nextLevelCheck;
    public GameObject ObjectiveDia, UIHud, levelLoadFadeObj,levelObjects;
    public Text levelfainedHintDetail;
    public Text pauseHintDetail;
    public AutoTyping autoTyping;

    public AudioSource GameplayMusic, gamePlaySounds;
    public AudioClip buttonPressSound, typingSound;
    public AudioClip levelCompleteMusic, LevelFailedMusic;
    int randomCheck;
    /// <summary>
    /// once and once1 are reloaded from the PlayerPrefs keys "once" and "once1" in LevelCompleted,
    /// so each guarded missionUnlock increment happens at most once across sessions.
    /// </summary>
    int once;
    int once1;
	int score;
	public Slider fovSlider;
	public Text SliderText;

    // Use this for initialization
    void Start () {
        // Registering here is what lets LevelContol's countdown reach this component through
        // GS_Controller to flag a failure.
        Singleton<GameController>.Instance.GS_Controller = this;

        if (SoundControl.isMusicOn())
            GameplayMusic.Play();
        else
            GameplayMusic.Stop();

        //Integration Method
        if (IntegrationManager.Instance)
        {
            IntegrationManager.Instance.HideBanner();
            IntegrationManager.Instance.SetCanvas(UIHud.transform.parent.gameObject);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (isLevelFailed || isLevelComplete)
        {
            if(isLevelFailed)
            {
                LevelFailed(0.0f);
                // The flag is cleared at once so the coroutine starts a single time; left set, a
                // new failure coroutine would start every frame.
                isLevelFailed = false;
            }

            if(isLevelComplete)
            {
                StartCoroutine(LevelCompleted());
                // This is cleared for the same reason, since LevelCompleted takes over three
                // seconds before it stops time.
                isLevelComplete = false;
            }
        }
    }

    //Level Failed Dialogue
    public void LevelFailed(float sec)
    {
        // sec delays the dialog in scaled time; Update passes 0.0.
        StartCoroutine(LevelFailedIE(sec));
    }
    IEnumerator LevelFailedIE(float sec)
    {
        yield return new WaitForSeconds(sec);
        LevelFailedDia.SetActive(true);

        if (SoundControl.isMusicOn())
        {
            GameplayMusic.PlayOneShot(LevelFailedMusic);
        }

        //Hint Text Setting
        for (int i = 0; i < Singleton<GameController>.Instance.L_Manager.mission.Length; i++)
        {
            // The nested loops only locate the entry that matches the static selectedMission and
            // SelectedLevel, so mission 1, level 3 reads mission[1].levelHintText[3].
            if (i== LevelManager.selectedMission) {
                for (int j = 0; j < Singleton<GameController>.Instance.L_Manager.mission[i].Level.Length; j++)
                {
                    if (j == LevelManager.SelectedLevel)
                    {
                        // An innocent kill replaces the level hint with a fixed warning and clears
                        // the static flag, so a later failure shows the normal hint.
                        if (RoumerWalk.isInnoscent)
                        {
                            levelfainedHintDetail.text = "Oh thats innocent...! Don't shot Innocent, Kill the Terrorists";
                            RoumerWalk.isInnoscent = false;
                        }
                        else
                            levelfainedHintDetail.text = Singleton<GameController>.Instance.L_Manager.mission[i].levelHintText[j];
                    }
                }
            }

        }

        yield return new WaitForSeconds(1.5f);
        //Integration Method

        if (IntegrationManager.Instance)
            IntegrationManager.Instance.OnGameFailed();

        // Freezing scaled time also halts every WaitForSeconds coroutine, including LevelContol's
        // countdown, until a ButtonPress branch sets timeScale back to 1.
        Time.timeScale = 0;
    }

    //Level succesful Dialogue
    IEnumerator LevelCompleted()
    {
        // This waits three seconds of scaled time before the completion dialog appears.
        yield return new WaitForSeconds(3.0f);
        levelComplete.SetActive(true);

        if (SoundControl.isMusicOn())
        {
            GameplayMusic.PlayOneShot(levelCompleteMusic);
            // The completion clip is layered with PlayOneShot, and Play then restarts the source's
            // own assigned clip from its start.
            GameplayMusic.Play();
        }
        yield return new WaitForSeconds(0.2f);
        goldText.text = Singleton<GameController>.Instance.levelControl.levelGold.ToString();
        scoreText.text = Singleton<GameController>.Instance.levelControl.levelScore.ToString();

        
        // Totals accumulate in PlayerPrefs, and a missing key reads as 0. For example, a stored
        // 150 plus a levelGold of 50 stores 200.
        totalGold = PlayerPrefs.GetFloat("TotalGold") + Singleton<GameController>.Instance.levelControl.levelGold;
        PlayerPrefs.SetFloat("TotalGold", totalGold);

        totalScore = PlayerPrefs.GetFloat("TotalScore") + Singleton<GameController>.Instance.levelControl.levelScore;
        PlayerPrefs.SetFloat("TotalScore", totalScore);

        //Unlocking Next Objective

        if (LevelManager.selectedMission == MainMenu_Controller.missionUnlock &&
            LevelManager.SelectedLevel == PlayerPrefs.GetInt("ObjectiveUnlock[" + LevelManager.selectedMission + "]"))
        {
            //Mission 1
            if (MainMenu_Controller.objectiveUnlock[0] < 9)
            {
                    // This is reached only when the level just finished is the furthest unlocked
                    // one, as stored under ObjectiveUnlock[mission], in the furthest unlocked
                    // mission. Mission 0's counter climbs to 9, then mission 1's counter climbs
                    // while missionUnlock is 1, then mission 2's counter climbs to 5 while
                    // missionUnlock is 2, and each value is written back to PlayerPrefs.
                    MainMenu_Controller.objectiveUnlock[0]++;
                    PlayerPrefs.SetInt("ObjectiveUnlock[0]", MainMenu_Controller.objectiveUnlock[0]);
                }
                else if (MainMenu_Controller.objectiveUnlock[0] == 9)
                {
                    //Mission 2
                    if (MainMenu_Controller.objectiveUnlock[1] < 9 && MainMenu_Controller.missionUnlock == 1)
                    {
                        MainMenu_Controller.objectiveUnlock[1]++;
                        PlayerPrefs.SetInt("ObjectiveUnlock[1]", MainMenu_Controller.objectiveUnlock[1]);
                    }
                    else if (MainMenu_Controller.objectiveUnlock[1] == 9)
                    {
                        //Mission 3
                        if (MainMenu_Controller.objectiveUnlock[2] < 5 && MainMenu_Controller.missionUnlock == 2)
                        {
                            MainMenu_Controller.objectiveUnlock[2]++;
                            PlayerPrefs.SetInt("ObjectiveUnlock[2]", MainMenu_Controller.objectiveUnlock[2]);
                        }

                        //Mission unlock check
                        if (PlayerPrefs.HasKey("once1"))
                        {
                            // The "once1" key lets this second missionUnlock increment happen only
                            // once ever, and a missing key counts as 0.
                            once1 = PlayerPrefs.GetInt("once1", 0);
                        }
                        else
                        {
                            once1 = 0;
                        }

                        if (once1 == 0)
                        {
                            MainMenu_Controller.missionUnlock++;
                            PlayerPrefs.SetInt("MissionUnlock", MainMenu_Controller.missionUnlock);
                            once1 = 1;
                            PlayerPrefs.SetInt("once1", 1);
                        }
                    }

                    // This runs on any qualifying completion while mission 0's counter is 9. For
                    // example, with counters at 9 and 0 and missionUnlock at 0, finishing level 9
                    // of mission 0 raises missionUnlock to 1 and stores "once", which blocks any
                    // further raise from here.
                    if (PlayerPrefs.HasKey("once"))
                    {
                        once = PlayerPrefs.GetInt("once", 0);
                    }
                    else
                    {
                        once = 0;
                    }

                    if (once == 0)
                    {
                        MainMenu_Controller.missionUnlock++;
                        PlayerPrefs.SetInt("MissionUnlock", MainMenu_Controller.missionUnlock);
                        once = 1;
                        PlayerPrefs.SetInt("once", 1);
                    }
                }
        }


        // The pair is flattened into a 1-based level number with 10 levels per mission: mission 1,
        // level 2 gives 13, which is odd, so the rate popup is requested.
        int currentLevel = LevelManager.selectedMission * 10 + LevelManager.SelectedLevel + 1;
		if (currentLevel % 2 == 1 && IntegrationManager.Instance)
		{
			IntegrationManager.Instance.ShowRateUsPopUp();
		}

        yield return new WaitForSeconds(1.2f);

        //Integration Method
        if (IntegrationManager.Instance)
            IntegrationManager.Instance.OnGameCompleted();

        // Time stays frozen until the Home, Replay or Next branch of ButtonPress restores it.
        Time.timeScale = 0;
    }

    IEnumerator CountTo(int target)
    {
        int start = score;
        for (float timer = 0; timer < 1.0f; timer +=Time.deltaTime)
        {
            float progress = timer / 1f;
            score = (int)Mathf.Lerp(start, target, progress);
            yield return null;
        }
        score = target;
    }

    //Replay
    public void Replay()
    {
        // This reloads Gameplay by name; the static mission and level selection carries over, so
        // LevelManager sets up the same level again.
        Application.LoadLevel("Gameplay");
    }

    //Innoscent Kill
    IEnumerator innocentKill()
    {
        yield return new WaitForSeconds(3.0f);
        // Three seconds after the call, the failure flag is raised and Update calls LevelFailed,
        // where RoumerWalk.isInnoscent picks the warning hint.
        isLevelFailed = true;
        print("calling innoscent killing finction");
    }

    public void innoscentKillLevelFailed()
    {
        StartCoroutine(innocentKill());
    }

    //Button Pressing in Gameplay scene
    public void ButtonPress(string name)
    {
        // The click uses the sound setting, while the music checks use a separate music setting.
        if (SoundControl.isSoundOn())
        {
            gamePlaySounds.PlayOneShot(buttonPressSound);
        }

        // name has to match one of the exact strings below; any other value only plays the click.
        if(name== "Home")
        {
            // timeScale is restored before loading because both end coroutines and Pause leave it
            // at 0.
            Time.timeScale = 1;
            Application.LoadLevel("MainMenu");

            if (IntegrationManager.Instance)
                IntegrationManager.Instance.OnHomeButton();
        }

        else if(name=="Replay")
        {
            Time.timeScale = 1;
            Application.LoadLevel("Gameplay");

            if (IntegrationManager.Instance)
                IntegrationManager.Instance.OnReplayButton();
        }

        else if(name=="Pause")
        {
            PauseDia.SetActive(true);
            // Pause freezes scaled time, so the level countdown stops until Resume sets it back to
            // 1.
            Time.timeScale = 0;
            if (IntegrationManager.Instance)
                IntegrationManager.Instance.OnGamePause();

            //Hint Text Setting
            for (int i = 0; i < Singleton<GameController>.Instance.L_Manager.mission.Length; i++)
            {
                if (i == LevelManager.selectedMission)
                {
                    for (int j = 0; j < Singleton<GameController>.Instance.L_Manager.mission[i].Level.Length; j++)
                    {
                        if (j == LevelManager.SelectedLevel)
                        {
                            pauseHintDetail.text = Singleton<GameController>.Instance.L_Manager.mission[i].levelHintText[j];
                        }
                    }
                }

            }
        }

        else if (name== "Resume")
        {
            PauseDia.SetActive(false);
            Time.timeScale = 1;
        }

        else if (name== "Next")
        {
            Time.timeScale = 1;
            Application.LoadLevel("MainMenu");

            if (IntegrationManager.Instance)
                IntegrationManager.Instance.OnHomeButton();

            //Next level going directly
            nextLevelCheck = true;
        }

        else if(name== "ObjectiveDialogue")
        {
            // This starts LevelContol's countdown, and lerpCheck makes LevelManager.Update glide
            // the objective camera toward the player while tailCallingofObjects waits.
            Singleton<GameController>.Instance.levelControl.LevelTimeCountDown();
            Singleton<GameController>.Instance.L_Manager.lerpCheck = true;
            ObjectiveDia.GetComponent<UIElementAnimationController>().enabled = true;
            StartCoroutine(tailCallingofObjects());
        }
    }

    IEnumerator tailCallingofObjects()
    {
        yield return new WaitForSeconds(0.3f);
        // After 0.3 seconds the objective camera is given the whole viewport.
        Singleton<GameController>.Instance.L_Manager.objectiveCamera.GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);
        yield return new WaitForSeconds(2.7f);
        UIHud.SetActive(true);

        // The glide is stopped before the objective camera is disabled, three seconds of scaled
        // time after the button press.
        Singleton<GameController>.Instance.L_Manager.lerpCheck = false;
        var llf = Instantiate(levelLoadFadeObj);
        llf.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 2, true);
        Singleton<GameController>.Instance.L_Manager.weaponCamera.SetActive(true);
        Singleton<GameController>.Instance.L_Manager.objectiveCamera.gameObject.SetActive(false);
        ObjectiveDia.SetActive(false);

        // Only the selected level's levelObjects entry is enabled and its objective object hidden;
        // the other levels of the selected mission, and every level and root object of the other
        // missions, are deactivated.
        for (int i = 0; i < Singleton<GameController>.Instance.L_Manager.mission.Length; i++)
        {
            if (i == LevelManager.selectedMission)
            {
                for (int j = 0; j < Singleton<GameController>.Instance.L_Manager.mission[i].Level.Length; j++)
                {
					if (j == LevelManager.SelectedLevel)
					{
						Singleton<GameController>.Instance.L_Manager.mission[i].levelObjects[j].SetActive(true);
						Singleton<GameController>.Instance.L_Manager.mission[i].objectiveObjects[j].SetActive(false);

					}
					else
                    {
                        Singleton<GameController>.Instance.L_Manager.mission[i].Level[j].SetActive(false);
                    }
                }
            }
            else
            {
                Singleton<GameController>.Instance.L_Manager.mission[i].currentMission.SetActive(false);
                for (int j = 0; j < Singleton<GameController>.Instance.L_Manager.mission[i].Level.Length; j++)
                {
                    Singleton<GameController>.Instance.L_Manager.mission[i].Level[j].SetActive(false);
                }
            }
        }
    }
	
	public void ZoomFOVSlider()
	{
		// The slider value goes straight into the weapon's zoomFOV, and the label shows it
		// rounded, so 4.6 shows "X 5.00".
		Singleton<GameController>.Instance.weaponBehave.zoomFOV=fovSlider.value;
		
		SliderText.text="X "+Mathf.Round(fovSlider.value)+".00";
	}
}
