/*
 * Builds the selected mission and level when the Gameplay scene starts. Start registers this
 * component on the shared GameController, applies the test selection when istestMood is on, and
 * starts a coroutine. The coroutine enables the chosen level, fills the objective text, title and
 * image, activates the selected gun and, 0.1 seconds later, places the objective camera at the
 * target enemy plus LevelContol's offset. Update keeps that camera aimed at the target and, while
 * GameSceneController sets lerpCheck, moves it toward the player.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour {
    public Transform MainCamera;
	public bool istestMood;
	//For testing mode change these
	public int TestMission;
	public int testLevel;

	public Missions[] mission;

	/// <summary>
	/// These are static so the choice made in earlier scenes survives loading Gameplay; they index
	/// mission[] and each mission's per-level arrays.
	/// </summary>
	public static int SelectedLevel = 0;
    public static int selectedMission;

    public GameObject[] Guns;

    public static int selectedGun;
    public GameObject levelObjectiveSpriteMain;
    public UnityEngine.UI.Text objectiveTitle;

    public AutoTyping autoTyping;
    public Transform objectiveCamera;

    public Transform mainTargetEnemy;
    public GameObject levelLoadFadeObj;
    public GameObject weaponCamera;

    float x, y, z;

    [System.NonSerialized]
    public Transform playerPositionMain;
    public bool lerpCheck;
    
	// Use this for initialization
	void Start () {
        autoTyping = FindObjectOfType<AutoTyping>();
        //now accessible anywhere
        Singleton<GameController>.Instance.L_Manager = this;


        //Activing Required Levels

        StartCoroutine(ObjectiveCamPlusInitializing());

		// This runs after StartCoroutine but still takes effect, because the coroutine yields
		// before reading the selection.
		if(istestMood)
		{
			//Just for Testing
			SelectedLevel = testLevel;
			selectedMission = TestMission;
		}
    }

    IEnumerator ObjectiveCamPlusInitializing()
    {
		
        // Even a zero-second wait yields a frame, so the test override in Start applies first.
        yield return new WaitForSeconds(0.0f);
        for (int i = 0; i < mission.Length; i++)
        {
			if (i== selectedMission) {
				// Per-level arrays share the level index, so level 2 uses Level[2],
				// levelObjectiveText[2], titles[2], objectiveObjects[2] and TargetEnemy[2].
				mission [i].currentMission.SetActive (true);
				for (int j = 0; j < mission [i].Level.Length; j++) {
					if (j == SelectedLevel) {
						autoTyping.MyString = mission [i].levelObjectiveText [j];

						//Level Objective Image Setting	
                        levelObjectiveSpriteMain.GetComponent<UnityEngine.UI.Image>().sprite = mission[i].levelObjectiveSprite[j];
                        mission [i].Level [j].SetActive (true);
						objectiveTitle.text = mission [i].titles [j];
						mission [i].objectiveObjects [j].SetActive (true);

                        mainTargetEnemy = mission[i].TargetEnemy[j];


                    }

				}
			}



        }

        //Gun Activating
        for (int i = 0; i < Guns.Length; i++)
        {
            if (i == selectedGun)
                Guns[i].SetActive(true);
            else
                Guns[i].SetActive(false);
        }

        // The extra wait gives LevelContol's Start time to register levelControl before its camX,
        // camY and camZ are read.
        yield return new WaitForSeconds(0.1f);

            x = Singleton<GameController>.Instance.levelControl.camX;
            y = Singleton<GameController>.Instance.levelControl.camY;
            z = Singleton<GameController>.Instance.levelControl.camZ;

        weaponCamera.SetActive(false);
        objectiveCamera.gameObject.SetActive(true); // here objective camera is suppose to be
        objectiveCamera.position = new Vector3(mainTargetEnemy.position.x + x, mainTargetEnemy.position.y + y, mainTargetEnemy.position.z+ z);

    }

    // Update is called once per frame
    void Update ()
    {
        objectiveCamera.LookAt(mainTargetEnemy);

        // Moving 15·dt/distance of the gap each frame covers about 15 units a second: at 30 units
        // and dt 0.02 the camera moves 0.3 units. Lerp clamps t at 1, so a near camera lands on
        // the player.
        if (lerpCheck)
            objectiveCamera.position = Vector3.Lerp(objectiveCamera.position, playerPositionMain.position, 15 * Time.deltaTime / Vector3.Distance(objectiveCamera.position, playerPositionMain.position));
    }

	//this function will call on click of that button with number of level to go on
	public void NextLevel(int LevelNbr)
	{
		// Only the level changes here; selectedMission keeps its static value through the reload.
		SelectedLevel=LevelNbr;
		Application.LoadLevel("Gameplay");
	}
}
/// <summary>
/// Serialized so each mission's per-level arrays can be filled in the inspector, all indexed by the
/// same level number.
/// </summary>
[System.Serializable]
public class Missions
{
    public GameObject currentMission;
	public GameObject[] Level;
    public GameObject[] levelObjects;
    public GameObject[] objectiveObjects;
    public Transform[] TargetEnemy;
    public Sprite[] levelObjectiveSprite;
    public string[] levelObjectiveText;
    public string[] titles;
    public string[] levelHintText;
}
