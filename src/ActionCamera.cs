/*
 * Runs a slow-motion follow camera for one shot. While StartActionCamera is set, Update calls
 * ActionCameraSetup each frame. On its first call it starts the Spawnbullet coroutine, and the
 * bullet then advances through the actioncamsettings stages as its travelled distance grows. Each
 * stage sets the time scale, bullet speed and bullet scale, and eases the follow camera's position
 * and field of view toward that stage's values. When the bullet's BulletTravel raises
 * isLastPartActive, Update stops the sequence and runs LastStepActionCam every frame until that
 * flag is cleared.
 */
using System;
using UnityEngine;
using System.Collections;

public class ActionCamera : MonoBehaviour
{

    public GameObject Bullet;
    public GameObject MainCamera;
    public GameObject Camera;
    public GameObject touchpaid;

    public GameObject BulletParticles;

    public Transform BulletInstTransform;
    public Transform cameraInstTransform;

    public PlayerWeapons playerweapons;

    public Vector3 CamPoistion;
    public Vector3[] CamRotation;

    public bool StartActionCamera;

    GameObject bullet;
    public BulletTravel bulletTravel;
    public float Traveldistance;

    public GameObject CanvasObj;
    public GameObject ActionGun;

    bool isTimeScaleCheck;

    public float ShotDistance = 50;
    /// <summary>
    /// One-based stage number: every lookup reads actioncamsettings[CurrentStep - 1].
    /// </summary>
    public int CurrentStep = 1;
    public float CamFoV = 40f;
    public float CamFOVSpeed = 1;
    public float CamMoveSpeed = 10;

    public AudioClip BulletFireSound;
    public AudioClip bulletMovingSound;

    public AudioSource ActionCamAudioSource;
    public AudioSource ActionCamAudioSource2;


    [System.Serializable]
    public class ActionCamSettings
    {
        public float Stepdistance;
        public float SteptimeScale;
        public Vector3 StepCamDistance;
        public Vector3 StepBulletScale;
        public float TimeforThisStep;
        public int FieldOfView = 60;
        public float BulletSpeed = 10;
        public float CamMoveSpeed = 10;
        public float CamFOVSpeed = 10;
        public bool isLookAt = true;
    }

    /// <summary>
    /// Ordered stages. Entry 5, used for stage 6, is indexed directly, so the array needs at least
    /// six entries.
    /// </summary>
    public ActionCamSettings[] actioncamsettings;



    void Start()
    {
        GameController.Instance.actCam = this;
    }
    float FromDistanceTotal;
    public float lastStepDistanceMini;
    public float lastStepDistanceMaxi;
    /// <summary>
    /// Remaining-distance threshold picked in Spawnbullet. Below it, the sequence jumps straight to
    /// stage 6.
    /// </summary>
    float lastDistanceRemainingCheck;

    /// <summary>
    /// Offset taken from the level controller at spawn time and added to the camera position during
    /// the last step.
    /// </summary>
    public Vector3 LastCamPosition;

    void Update()
    {
        if (StartActionCamera)
            ActionCameraSetup();

        if (bulletTravel != null)

        {

            if (bulletTravel.isLastPartActive)

            {

                StartActionCamera = false;

                LastStepActionCam();

            }

        }

    }

    public void ActionCameraSetup()

    {

        // StartCoroutine runs Spawnbullet up to its first yield at once, so bullet and
        // bulletTravel are already set when the next lines read them.
        if (!bullet)

            StartCoroutine("Spawnbullet");

        Traveldistance = bulletTravel.Distance;

        // A stage ends after travelling its Stepdistance percent of ShotDistance. For example,
        // with ShotDistance 50 and Stepdistance 20, the stage ends after 10 units.
        if (Traveldistance > ((ShotDistance * (actioncamsettings[CurrentStep - 1].Stepdistance / 100))))

        {

            // Advances at most one stage per frame and never into the last entry, and only while
            // the bullet is still farther from the enemy than lastDistanceRemainingCheck.
            if (CurrentStep < (actioncamsettings.Length - 1) && bulletTravel.fromDistance > lastDistanceRemainingCheck)

            {

                CurrentStep++;

                // Entering stage 6 lowers the second audio source's volume, but only when sound is
                // enabled.
                if (CurrentStep == 6)

                {

                    if (SoundControl.isSoundOn())

                    {

                        ActionCamAudioSource2.volume = 0.15f;

                    }

                }

                print("CurrentStep =" + CurrentStep);

                Camera.transform.LookAt(bullet.transform.position);

                bullet.transform.localScale = actioncamsettings[CurrentStep - 1].StepBulletScale;

            }

            else if (CurrentStep < (actioncamsettings.Length) && (bulletTravel.fromDistance < lastDistanceRemainingCheck))

            {

                // The bullet is already close to the enemy, so the middle stages are skipped and
                // the final slow-motion stage starts.
                CurrentStep = 6;

                bulletTravel.BulletSpeed = 5;

                if (SoundControl.isSoundOn())

                {

                    ActionCamAudioSource2.volume = 0.15f;

                }

                ActionGun.SetActive(false);

                print("CurrentStep =" + CurrentStep);

                Camera.transform.LookAt(bullet.transform.position);

                bullet.transform.localScale = actioncamsettings[CurrentStep - 1].StepBulletScale;

            }

        }

        // Applied every frame. Time.deltaTime below is scaled too, so the camera easing slows down
        // along with the game.
        Time.timeScale = actioncamsettings[CurrentStep - 1].SteptimeScale;

        Debug.Log("Current Step = " + CurrentStep);

        CamPoistion = actioncamsettings[CurrentStep - 1].StepCamDistance;

        // Each frame the camera closes deltaTime × CamMoveSpeed of its gap to the bullet plus
        // offset. For example, 0.01 × 10 closes 10% of the gap.
        Camera.transform.position = Vector3.Lerp(Camera.transform.position, bullet.transform.position + CamPoistion, Time.deltaTime * actioncamsettings[CurrentStep - 1].CamMoveSpeed);

        if (actioncamsettings[CurrentStep - 1].isLookAt)

            Camera.transform.LookAt(bullet.transform.position);

        // The gun model is hidden from stage 3 onward.
        if (CurrentStep >= 3)

        {

            ActionGun.SetActive(false);

        }

        bulletTravel.BulletSpeed = actioncamsettings[CurrentStep - 1].BulletSpeed;

        bullet.transform.localScale = actioncamsettings[CurrentStep - 1].StepBulletScale;

        // Field of view eases toward the stage value at the same per-frame rate rule as the
        // position.
        Camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(Camera.GetComponent<Camera>().fieldOfView, actioncamsettings[CurrentStep - 1].FieldOfView, Time.deltaTime * actioncamsettings[CurrentStep - 1].CamFOVSpeed);

    }



    /// <summary>
    /// Spawns and aims the bullet, switches rendering from the main camera to the action camera,
    /// and hides the touch input and canvas. After a short delay it sets the speed and the
    /// remaining-distance threshold.
    /// </summary>
    public IEnumerator Spawnbullet()

    {

        bullet = Instantiate(Bullet, BulletInstTransform.position, Quaternion.identity);

        if (SoundControl.isSoundOn())

        {

            ActionCamAudioSource.PlayOneShot(BulletFireSound);

        }

        bulletTravel = bullet.GetComponent<BulletTravel>();

        ActionGun.SetActive(true);

        bullet.transform.rotation = BulletInstTransform.rotation;

        bullet.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);

        LastCamPosition = GameController.Instance.levelControl.lastCameraPos;

        // Writes into the first slot of the prefab's BulletPoints, so that array must be
        // non-empty.
        bulletTravel.BulletPoints[0] = BulletInstTransform;

        Camera.SetActive(true);

        MainCamera.GetComponent<Camera>().enabled = false;

        touchpaid.SetActive(false);

        CanvasObj.SetActive(false);

        Camera.transform.position = cameraInstTransform.position;

        Camera.transform.LookAt(bullet.transform.position);

        yield return new WaitForSeconds(0.0015f);

        Instantiate(BulletParticles, BulletInstTransform.position, Quaternion.identity);

        bulletTravel.BulletSpeed = 10;



        // StartActionCamera is set only after this delay, so stage logic begins once the bullet
        // has started moving.
        yield return new WaitForSeconds(0.1F);

        isTimeScaleCheck = true;

        StartActionCamera = true;



        FromDistanceTotal = bulletTravel.fromDistance;

        // Shots starting 40 units or less from the target use lastStepDistanceMaxi as the
        // threshold. Longer shots use lastStepDistanceMini.
        if (FromDistanceTotal <= 40)

        {

            lastDistanceRemainingCheck = lastStepDistanceMaxi;

        }

        else

        {

            lastDistanceRemainingCheck = lastStepDistanceMini;

        }



    }



    public void LastStepActionCam()

    {

        print("LastStepActionCam");

        // Lerp(a, a + d, t) equals a + d·t, so each frame the camera moves by t times
        // LastCamPosition. With t = 0.1, it moves 10% of that offset per frame.
        Camera.transform.position = Vector3.Lerp(Camera.transform.position, Camera.transform.position + LastCamPosition, Time.deltaTime * CamMoveSpeed);

        // CamFOVSpeed is the Lerp fraction itself, clamped to 0–1. A value of 1 sets the field of
        // view straight to CamFoV.
        Camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(Camera.GetComponent<Camera>().fieldOfView, CamFoV, CamFOVSpeed);

        // Runs every frame while the flag is set, so many invokes are queued. LastPartFalseFunc
        // clears the flag and cancels the remaining ones.
        Invoke("LastPartFalseFunc", 1);

    }

    void LastPartFalseFunc()

    {

        bulletTravel.isLastPartActive = false;

        CancelInvoke("LastPartFalseFunc");

    }

}
