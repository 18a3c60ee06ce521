/*
 * Drives one enemy NPC: NavMeshAgent movement between waypoints, Animator parameters for scripted
 * idle, walking, smoking, hostage, briefcase and in-car scenes, alerting, firing at the player and
 * death. Start chooses the opening behaviour from enemy_Type and breifCase, mostly as timed
 * coroutines that end by calling doWalkNormal unless the action camera has started. LateUpdate
 * then runs the per-frame loop: waiting at waypoints, pausing during hit animations, raycast
 * firing and turning toward the player. getDamage, called from HitPoint, alerts the enemy on hits
 * that do not kill; on a kill it updates the kill count through GameController and calls Die.
 * Update freezes the animator and agent once the action camera starts.
 */
using UnityEngine;
using System.Collections;
using Greyman;
using System.Linq;
using System.Collections.Generic;
/// <summary>
/// Start branches on these values to pick the enemy's first behaviour.
/// </summary>
public enum type { Shooter, Walker, Smoker, Runner, Hostage_Crisiser };
public class ShipEnemy : MonoBehaviour
{
    Animator Anim;
    UnityEngine.AI.NavMeshAgent Agent;
    public type enemy_Type;
    /// <summary>
    /// Selects a second scripted sequence that Start runs next to the type behaviour; None starts
    /// nothing extra.
    /// </summary>
    public enum BreifCaseType { None, Giver, Receiver, Talking, InCar }
    public BreifCaseType breifCase;
    public enum Movement { IDLE, WALKER, OTHER };
    /// <summary>
    /// CHANGE_POSITIONS makes LateUpdate patrol between waypoints, and FOLLOWER is the mode an
    /// enemy switches to when its shot is blocked by something other than the player.
    /// </summary>
    public enum AlertBehaviour { FOLLOWER, CROUCHER, CHANGE_POSITIONS, OTHER };
   
    public bool canDetectPlayer = true;
    public bool canAlertOther = true;
    public Movement BasicBehavior;
    public bool Alerted = false;
    public bool Dead = false;
    public AlertBehaviour AlertMotions;
    public float DetectorRange = 0;
    /// <summary>
    /// Seconds gathered near a waypoint; when it reaches StayTime it goes back to zero and the next
    /// waypoint is chosen.
    /// </summary>
    float moveTime;

    public int idleID;

    [Header("\t Walker && Runner")]
    public float walkSpeed = 2f;
    public float runSpeed = 2f;
    public float StayTime = 3f;
    public float StayTimeAlert = 2f;
    public float FireDistance = 5f;
    /// <summary>
    /// Multiplied by Time.deltaTime as the Slerp factor: at 120 and 60 fps the factor is 2, which
    /// Slerp clamps to 1, so the turn completes in a single frame.
    /// </summary>
    public float speedOfLook = 120f;
    public float speedOfChangeState = 0.5f;
    /// <summary>
    /// When set, getNextPoint draws a random index that differs from currentIndex instead of
    /// stepping through the array in order.
    /// </summary>
    public bool randomizePoints = false;
    public int currentIndex = 0;
    public Transform[] Waypoints;
    [HideInInspector]
    public Vector3[] CurrentWaypoints;

    public Transform PlayerTaregt;

    public OffScreenIndicator OffScreen;
    public bool showOffScreen;
    
    public GameObject deadReplacement;
    Transform dead;
    RemoveBody RemoveBodyComponent;
    [HideInInspector]
    public FPSRigidBodyWalker FPSWalker;
    LayerMask raymask = 1 << 13;
  

    Vector3 attackerPos2, attackDir2;

    [Tooltip("Should this NPC's body be removed after Body Stay Time?")]
    public bool removeBody;
    [Tooltip("Determine if this object or parent should be removed on death. This is to allow for different hit detection collider types as children of NPC parent.")]
    public bool notParent;

    [Header("Texture")]

    public SkinnedMeshRenderer[] bodyMeshes;
    public Texture[] Textures;
    public int selectedTexture;
    public bool RandomTextures = true;
    public Transform Destination;

    public GameObject BreifCase;

    /// <summary>
    /// Written to the "Idle_ID" animator float by doIdle; hostage_ID goes to "Hostage_ID" in Start.
    /// </summary>
    public float idle_ID;
    public float hostage_ID;
   
    public Transform EndPoint;
   
    bool OpenDoorCheck = false;
    int nextPoint;
    float bodyForceTime;
    Rigidbody bodyHitted;
    /// <summary>
    /// Makes Update call StuckEnemy a single time per enemy after the action camera starts.
    /// </summary>
    bool once = true;
    public AudioClip[] AlertAnnouncings;
    bool getHitted;
    /// <summary>
    /// Set by doFire and cleared by the idle, walk and run methods; LateUpdate shoots only while it
    /// is true.
    /// </summary>
    bool canFire = false;
    public GameObject Muzzle;
    /// <summary>
    /// Lowered by getDamage and clamped to 0 at death.
    /// </summary>
    public float TotalHelath = 100;
    public float hitForce = .2f;
    /// <summary>
    /// Seconds between shots: LateUpdate adds Time.deltaTime to fireTimer and fires when it reaches
    /// this, so at 0.2 and 60 fps a shot comes about every 12 frames.
    /// </summary>
    public float fireRate = .2f;
    public AudioClip FireSound;
    public AudioClip DeadSound;
    public AudioClip[] hitSounds;
    public AudioSource AudioManager;
    float fireTimer;
    RaycastHit Hit;
    /// <summary>
    /// True while a Hit_ animation is playing; getDamage then skips the hit reaction and LateUpdate
    /// skips firing and turning.
    /// </summary>
    bool OnHit;
    public GameObject GunObject;
    FPSPlayer damagePlayerRef;
    /// <summary>
    /// Damage passed to FPSPlayer.ApplyDamage for each shot that reaches the player.
    /// </summary>
    public float damageTopPlayer = 0.5f;
    /// <summary>
    /// Delay in seconds before the enemy, or its dead replacement, is destroyed.
    /// </summary>
    public float destroyTime = 5f;
    /// <summary>
    /// Runs before Start, so CurrentWaypoints is filled before Start's movement calls read
    /// CurrentWaypoints[0]; Waypoints and Muzzle must be assigned, and Textures must not be empty
    /// when RandomTextures is set.
    /// </summary>
    void Awake()
    {
        // Assign an array position and create a blank array space for CurrentWaypoints.
        CurrentWaypoints = new Vector3[Waypoints.Length];
        for (int index = 0; index < Waypoints.Length; index++)
        {
            // Assign array postion from editor Waypoints to CurrentWaypoints array.
            CurrentWaypoints[index] = Waypoints[index].position;
        }

        // The muzzle object serves as the shot flash and stays hidden until LateUpdate fires.
        Muzzle.SetActive(false);
        if (RandomTextures)
        {
            // The integer Random.Range excludes its upper bound, so three textures give index 0, 1
            // or 2; the same texture goes on every body mesh.
            selectedTexture = Random.Range(0, Textures.Length);
            foreach (SkinnedMeshRenderer sk in bodyMeshes)
            {
                sk.material.mainTexture = Textures[selectedTexture];
            }
        }
    }

    void OnEnable()
    {
        // Cached here so it is ready before the enemy can die and the body has to be handled.
        RemoveBodyComponent = GetComponent<RemoveBody>();
        if (removeBody && RemoveBodyComponent)
        {
            // Disable remove body script by default. It will be enabled when the NPC is killed and has to stay long enough before being removed.
            RemoveBodyComponent.enabled = false;
        }
    }
    void Start()
    {
        // Agent and Anim are first set here, and every coroutine and move method below depends on
        // them.
        Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        Anim = GetComponent<Animator>();
        AudioManager = GetComponent<AudioSource>();

        // Find the offscreen indicator.
        OffScreen = FindObjectOfType<OffScreenIndicator>();
        if (OffScreen != null && showOffScreen == true)
            OffScreen.AddIndicator(transform, 0);
        // A Shooter stays in place in the shoot-alert pose, with idleID chosen as its State_ID.
        if (enemy_Type.Equals(type.Shooter))
        {
            Anim.SetBool("Shoot_Alert", true);
            Anim.SetFloat("State_ID", idleID);
        }
        else if(enemy_Type.Equals(type.Walker))
        {           
            doWalkNormal();
                        
        }
        else if (enemy_Type.Equals(type.Smoker))
        {
            // Starts the endless walk-and-smoke loop, with 3 seconds for each walking phase.
            StartCoroutine(WalkAndSmoke(3));
        }
        else if(enemy_Type.Equals(type.Runner))
        {
            doRun();            
        }
        else if(enemy_Type.Equals(type.Hostage_Crisiser))
        {
            Anim.SetBool("isHostage",true);
            Anim.SetFloat("Hostage_ID", hostage_ID);
        }
        // Giver and Receiver run the same coroutine, which branches on breifCase itself.
        if (breifCase.Equals(BreifCaseType.Giver))
        {
            StartCoroutine(HaveBreifCase());
        }
        else if (breifCase.Equals(BreifCaseType.Receiver))
        {
            StartCoroutine(HaveBreifCase());
        }
        else if(breifCase.Equals(BreifCaseType.Talking))
        {
            StartCoroutine(DoTalking());
        }
        else if (breifCase.Equals(BreifCaseType.InCar))
        {
            StartCoroutine(DoInCar());
        }
		// Checked after the type branch, so any CHANGE_POSITIONS enemy, a Shooter included, starts
		// walking toward the first waypoint.
		if(AlertMotions.Equals(AlertBehaviour.CHANGE_POSITIONS))
		{
			doWalkNormal ();
		}
    }
    void Update()
    {
        // Shooters are never frozen; once ensures the others freeze only once.
        if (GameController.Instance.actCam.StartActionCamera && enemy_Type!=type.Shooter && once)
        {
            StuckEnemy();
            once = false;
        }
        // The first enemy whose Update sees regainCheck clears it, so enemies updated later in the
        // same frame do not see that flag set.
        if (GameController.Instance.actCam.StartActionCamera && GameController.Instance.actCam.bulletTravel.regainCheck)
        {
            Anim.enabled = true;
            GameController.Instance.actCam.bulletTravel.regainCheck = false;
        }
    }
    /// <summary>
    /// Freezes the pose by switching off the Animator; the agent's speed and Stop are only touched
    /// while the agent is enabled.
    /// </summary>
    public void StuckEnemy()
    {
        Anim.enabled = false;
        if (Agent.enabled)
        {
            Agent.speed = 0f;
            Agent.Stop();
        }
    }
    /// <summary>
    /// Walks to the first waypoint, after smokeTime seconds blends in animator layer 1 with
    /// isSmoking for 2 seconds, waits smokeTime again and then starts a new copy of itself; with 3
    /// passed in, one cycle lasts 3 + 2 + 3 = 8 seconds, and the loop only ends through
    /// StopAllCoroutines.
    /// </summary>
    IEnumerator WalkAndSmoke(float smokeTime)
    {
        print("calling Walk And Smoke");
        // Yields once, so the body runs after Start has returned.
        yield return new WaitForSeconds(0f);
        Anim.SetBool("isWalk", true);
        Agent.SetDestination(CurrentWaypoints[0]);
        yield return new WaitForSeconds(smokeTime);
        Anim.SetLayerWeight(1, 1f);
        Anim.SetBool("isSmoking", true);
        yield return new WaitForSeconds(2f);
        Anim.SetLayerWeight(1, 0f);
        Anim.SetBool("isSmoking", false);
        yield return new WaitForSeconds(smokeTime);
        StartCoroutine(WalkAndSmoke(3));
    }
    /// <summary>
    /// StopAllCoroutines ends the smoke loop and any other coroutine on this component, including
    /// briefcase or talking sequences; the lines after it still run because the current step
    /// continues until its next yield.
    /// </summary>
    IEnumerator RunAfterFire()
    {
        yield return new WaitForSeconds(0f);
        StopAllCoroutines();
        Anim.SetLayerWeight(1, 0f);
        Anim.SetBool("isSmoking", false);
        Anim.SetBool("isWalk", false);
        Anim.SetBool("isRun", true);
        Agent.speed = 2.5f;
    }
    /// <summary>
    /// Stands idle for 15 seconds, then walks unless the action camera has started.
    /// </summary>
    IEnumerator DoTalking()
    {
        yield return new WaitForSeconds(0f);
        doIdle();
        yield return new WaitForSeconds(15f);
        if (GameController.Instance.actCam.StartActionCamera == false) 
        {
            doWalkNormal();
        }
    }
    /// <summary>
    /// Sits idle for 12 seconds before the car-exit sequence starts.
    /// </summary>
    IEnumerator DoInCar()
    {
        yield return new WaitForSeconds(0f);
        doIdle();
        yield return new WaitForSeconds(12f);
        StartCoroutine(DoExitingCar());
    }
    /// <summary>
    /// Leaves the car by root motion while the shared door system opens 0.7 seconds in and closes
    /// 3.2 seconds later; one second after that, root motion is switched off and the NavMeshAgent
    /// is enabled again so agent steering can take over.
    /// </summary>
    IEnumerator DoExitingCar()
    {
        yield return new WaitForSeconds(0f);
        Anim.SetTrigger("OpenDoor");
        // Clearing the parent detaches the enemy from the car so root motion moves it in world
        // space.
        transform.parent = null;
        Anim.applyRootMotion = true;
        yield return new WaitForSeconds(0.7f);
        GameController.Instance.AMDSystem.OpenDoor();
        yield return new WaitForSeconds(3.2f);
        GameController.Instance.AMDSystem.CloseDoor();
        yield return new WaitForSeconds(1f);
        Anim.applyRootMotion = false;
        transform.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        Anim.SetFloat("Idle_ID", 0f);
        yield return new WaitForSeconds(1f);
        if (GameController.Instance.actCam.StartActionCamera == false)
        {
            doWalkNormal();
           
        }
    }
    /// <summary>
    /// A coroutine so the random branch can retry on later frames; that branch needs at least two
    /// waypoints, because with one, Random.Range(0, 1) always equals currentIndex 0.
    /// </summary>
    IEnumerator getNextPoint()
    {
        if (randomizePoints)
        {
            int temp = Random.Range(0, CurrentWaypoints.Length);
            while (temp == currentIndex)
            {
                yield return null;
                temp = Random.Range(0, CurrentWaypoints.Length);
            }
            nextPoint = temp;
        }
        else
        {
          
            print("enemey motion calling");
            // The order runs in a cycle: with three waypoints the indices go 1, 2, 0, 1 and so on.
            currentIndex++;
            if (currentIndex >= CurrentWaypoints.Length)
                currentIndex = 0;
            nextPoint = currentIndex;
        }
  
		Agent.SetDestination(CurrentWaypoints[nextPoint]);

        // Alerted enemies call out on every waypoint change; AlertAnnouncings must not be empty
        // for this to work.
        if (Alerted && AudioManager && SoundControl.isSoundOn())
             AudioManager.PlayOneShot(AlertAnnouncings[Random.Range(0, AlertAnnouncings.Length)]);

        StopCoroutine(getNextPoint());
    }
    /// <summary>
    /// Only direct children are visited, and passing true makes their rigidbodies kinematic, which
    /// turns physics off for them.
    /// </summary>
    void enableRagdoll(bool value)
    {
        foreach (Transform t in transform)
        {
            if (t.gameObject.GetComponent<Rigidbody>())
                t.gameObject.GetComponent<Rigidbody>().isKinematic = value;
        }
    }
    public bool statusAlert()
    {
        return Alerted;
    }
    /// <summary>
    /// Returns the enemy to calm patrolling with detection and alerting switched off.
    /// </summary>
    public void setNormalState()
    {
        Alerted = false;
        canAlertOther = false;
        canDetectPlayer = false;
        AlertMotions = AlertBehaviour.CHANGE_POSITIONS;
    }
    /// <summary>
    /// Sets the Animator's "Alerted" bool and plays a random announcement; doFire calls this too,
    /// so every shot setup sends the enemy into the alert state.
    /// </summary>
    public void CanAlert(bool value)
    {
        Alerted = value;
        if (Anim)
        {
            Anim.SetBool("Alerted", value);
        }
         if (AudioManager && SoundControl.isSoundOn())
          AudioManager.PlayOneShot(AlertAnnouncings[Random.Range(0, AlertAnnouncings.Length)]);
    }
    /// <summary>
    /// Takes damage from HitPoint: ignored once dead, a kill when health falls to 0 or below,
    /// otherwise a hit reaction plus an alert.
    /// </summary>
    public  void getDamage(float value)
    {
        print("getDamage");
        // Returning here also keeps a kill from being counted twice.
        if (Dead)
            return;

        // With 100 health a 30-damage hit leaves 70, and four such hits reach -20, which is
        // clamped to 0.
        TotalHelath -= value;

       if (TotalHelath <= 0.0f)
       {
           TotalHelath = 0.0f;
           Dead = true;
           GameController.Instance.levelControl.Killcount++;
           
           // Marks the level complete once kills reach the level's target, for example the third
           // kill when totalKill is 3.
           if (GameController.Instance.levelControl.Killcount >= GameController.Instance.levelControl.totalKill)
           {
              
             GameController.Instance.GS_Controller.isLevelComplete = true;
           }
           Muzzle.SetActive(false);
           if (AudioManager && SoundControl.isSoundOn())
               AudioManager.PlayOneShot(DeadSound);
           // The agent is only stopped if it is still moving.
           if (Agent.speed != 0f)
           {
               Agent.speed = 0;
               Agent.velocity = Vector3.zero;
               Agent.Stop();
           }

           // Remove the indicator when the NPC is killed.
           if (OffScreen != null)
               OffScreen.RemoveIndicator(transform);

           // Destroy is deferred until the end of the frame, so the gun handling below still runs
           // even if Die destroys this object at once.
           Die();
           // Detaching the gun lets it outlive the enemy as a separate physics object.
           GunObject.transform.parent = null;
           // Destroy NPC.
           Destroy(gameObject, destroyTime);
           // The MeshCollider is made convex because Unity requires that for a mesh collider on a
           // non-kinematic rigidbody; the impulse pushes along world forward, scaled by hitForce.
           GunObject.AddComponent<Rigidbody>();
           GunObject.AddComponent<MeshCollider>().convex = true;
           GunObject.GetComponent<Rigidbody>().AddForce(Vector3.forward * hitForce, ForceMode.Impulse);
           return;
       }

          // A hit that lands during a hit animation gets no second reaction; ResetTrigger clears
          // any pending trigger before it is set again.
          if (!OnHit)
          {

              Anim.ResetTrigger("Hit_1");
              Anim.SetTrigger("Hit_1");

              // A smoker stops its loop and runs once shot.
              if (enemy_Type.Equals(type.Smoker))
              {
                  StartCoroutine(RunAfterFire());
              }
              if (AudioManager && SoundControl.isSoundOn())
                  AudioManager.PlayOneShot(hitSounds[Random.Range(0, hitSounds.Length)]);
          }
        // A hit that does not kill alerts the enemy.
        if (!Alerted)
        {
            CanAlert(true);
        }
    }
    /// <summary>
    /// Stops the agent, plays 14 seconds of idle (the Giver in pose 1), then hands over the case:
    /// the Giver hides it and the Receiver shows it 1 second after its trigger; after 2 more
    /// seconds the enemy walks unless the action camera has started.
    /// </summary>
    IEnumerator HaveBreifCase()
    {
		yield return new WaitForSeconds (0f);
        if (Agent.speed!=0)
        {
            Agent.speed = 0;
            Agent.acceleration = 80f;
            Agent.velocity = Vector3.zero;
            Agent.Stop();
        }
        print("callinf here");
        if (breifCase.Equals(BreifCaseType.Giver))
             Anim.SetFloat("Idle_ID", 1f);
        yield return new WaitForSeconds(14f);
        if (breifCase.Equals(BreifCaseType.Giver))
        {
            Anim.SetTrigger("Left_Giver");
            yield return new WaitForSeconds(1f);
            BreifCase.SetActive(false);
        }
        else if (breifCase.Equals(BreifCaseType.Receiver))
        {
            Anim.SetTrigger("Right_Giver");
            yield return new WaitForSeconds(1f);
            BreifCase.SetActive(true);
        }
		yield return new WaitForSeconds(2f);
        if (GameController.Instance.actCam.StartActionCamera == false)
        {
            doWalkNormal();
        }

    }
    /// <summary>
    /// Stops the agent by zeroing speed and velocity with a high acceleration, and sets the idle
    /// pose from idle_ID.
    /// </summary>
    void doIdle()
    {
      
        if (Agent.speed != 0 && Agent != null)
        {
            Agent.speed = 0;
            Agent.acceleration = 80f;
            Agent.velocity = Vector3.zero;
        }

        Anim.SetFloat("Idle_ID", idle_ID);
        if (canFire)
        {
            canFire = false;
        }
    }
    /// <summary>
    /// LateUpdate calls this on every frame a patrolling enemy is within 0.3 units of its
    /// destination; it ends the walk animation and clears canFire.
    /// </summary>
    void doIdleGunner()
    {
        if (Agent.speed != walkSpeed)
        {
            Agent.speed = 0;
            Agent.acceleration = 80f;
            Agent.Resume();
        }
        Anim.SetBool("isWalk", false);
        if (canFire)
        {
            canFire = false;
        }
    }
    void doWalkNormal()
    {
        // Agent speed and acceleration are only reset when the speed differs; acceleration 20 here
        // gives a gentler start than the 80 used for stopping.
        if (Agent.speed != walkSpeed)
        {
            Agent.speed = walkSpeed;
            Agent.acceleration = 20f;
            Agent.Resume();
        }
        Anim.SetBool("isWalk", true);
        // Always heads for the first waypoint; later waypoints come from getNextPoint.
        Agent.SetDestination(CurrentWaypoints[0]);
        if (canFire)
        {
            canFire = false;
        }
    }
    void doWalkAlert()
    {
    }
    public void doRun()
    {
        if (Agent.speed != runSpeed)
        {
            Agent.speed = runSpeed;
            Agent.acceleration = 20f;
            Agent.Resume();
        }
       // A hostage enemy leaves its hostage pose when it starts running.
       if(enemy_Type.Equals(type.Hostage_Crisiser))
       Anim.SetBool("isHostage", false);

        Anim.SetBool("isRun", true);

        Agent.SetDestination(CurrentWaypoints[0]);
        if (canFire)
        {
            canFire = false;
        }
    }
    void doLeftStraf()
    {
    }
    void doRightStraf()
    {
    }
    /// <summary>
    /// Stops the agent, alerts, starts the shooting animation and sets canFire, which LateUpdate
    /// reads on later frames to shoot.
    /// </summary>
    public void doFire()
    {
        if (Agent.speed != 0)
        {
            Agent.speed = 0;
            Agent.acceleration = 80f;
            Agent.velocity = Vector3.zero;
            Agent.Stop();
        }
        CanAlert(true);
        Anim.SetBool("isShooting", true);
        idleID = 0;
        if (!canFire)
        {
            canFire = true;
        }
    }
    void doReload()
    {
    }
    void doAim()
    {
    }
    /// <summary>
    /// The order matters: patrol timing, then the hit-animation check, which returns early, then
    /// firing, player lookup and turning for WALKER enemies.
    /// </summary>
    void LateUpdate()
    {
        if (!Dead)
        {
            
            if (AlertMotions.Equals(AlertBehaviour.CHANGE_POSITIONS))
            {
                // Within 0.3 units counts as arrived; with StayTime 3 the enemy waits about 3
                // seconds before the next waypoint is chosen.
                if (Agent.remainingDistance < .3f)
                {
                    moveTime += Time.deltaTime;
                    doIdleGunner();
                }
                
                if (moveTime >= StayTime)
                {
                    moveTime = 0;
                    Anim.SetBool("isWalk", true);
                    StartCoroutine(getNextPoint());
                }
                
            }
            
              // && binds tighter than ||, so the normalizedTime test only applies to Hit_3; Hit_1
              // and Hit_2 match from their first frame.
              if (Anim.GetCurrentAnimatorStateInfo(0).IsName("Hit_1") || Anim.GetCurrentAnimatorStateInfo(0).IsName("Hit_2") || Anim.GetCurrentAnimatorStateInfo(0).IsName("Hit_3") && Anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0)
              {
                  OnHit = true;
                  if (Agent.speed != 0)
                  {
                      Agent.velocity = Vector3.zero;
                      Agent.acceleration = 80;
                      Agent.speed = 0;
                      Agent.Stop();
                  }
                  // Skips firing, the player lookup and turning for this frame while a hit
                  // animation plays.
                  return;
              }
              else if (OnHit)
                  OnHit = false;

              if ((canFire) && !Dead && !OnHit)
              {

                  // Time is only gathered while canFire is set.
                  fireTimer += Time.deltaTime;

                  Vector3 pos = PlayerTaregt.position - Muzzle.transform.position;
                  // The muzzle shows on the frame a shot fires and is hidden on the next frame,
                  // giving a one-frame flash.
                  if(fireTimer>= fireRate)
                  {
                      fireTimer = 0;

                  Muzzle.SetActive(true);
                  if (Physics.Raycast(Muzzle.transform.position, pos, out Hit, 200))
                  {
                      print(Hit.collider.name + "  " + Hit.collider.tag);
                      Debug.DrawRay(Muzzle.transform.position, pos * 200, Color.blue, 5f);

                      // Only a collider tagged Player takes damage; anything else in the line of
                      // fire switches the enemy to FOLLOWER.
                      if (Hit.collider.tag == "Player")
                      {
                          Debug.DrawRay(Muzzle.transform.position, pos * 200, Color.red, 5f);
                          // FPSPlayer is cached on the first hit, which already deals damage.
                          if(!damagePlayerRef)
                          {
                              damagePlayerRef = Hit.transform.GetComponent<FPSPlayer>();
                          }
                          if(damagePlayerRef)
                          {
                              damagePlayerRef.ApplyDamage(damageTopPlayer, null, false);
                          }
                      }
                      else
                      {
                          if(AlertMotions != AlertBehaviour.FOLLOWER)
                              AlertMotions = AlertBehaviour.FOLLOWER;
                      }
                  }
               
                  if (AudioManager && SoundControl.isSoundOn())
                      AudioManager.PlayOneShot(FireSound);
                  }
                  else
                  {
                      if (Muzzle.activeSelf)
                          Muzzle.SetActive(false);
                  }
              }
              // FindGameObjectWithTag returns null when no object has the Player tag, and reading
              // .transform from null throws.
              if (PlayerTaregt == null)
              {
                  PlayerTaregt = GameObject.FindGameObjectWithTag("Player").transform;
              }
              // WALKER enemies turn toward the player and fire while alerted, whatever their
              // AlertMotions.
              if (BasicBehavior == Movement.WALKER)
              {

                  // Time is also gathered while the destination is still the first waypoint.
                  if (Agent.destination == CurrentWaypoints[0])
                  {
                      moveTime += Time.deltaTime;
                  }
                  if (Alerted)
                  {
                      if (AlertMotions == AlertBehaviour.FOLLOWER)// if Alert_Behavior set to Follower
                      {
                          doFire();

                          Vector3 pos = PlayerTaregt.position - transform.position;
                          pos.y = 0; //keep vector within xz plane

                          Quaternion lookRotation = Quaternion.LookRotation(pos);
                          transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * speedOfLook);
                      }
                      else // if Alert_Behavior set to other
                      {
                          // Same firing and turning as the FOLLOWER branch, plus a moveTime count
                          // that goes back to zero at StayTime.
                          doFire();

                          Vector3 pos = PlayerTaregt.position - transform.position;
                          pos.y = 0; //keep vector within xz plane

                          Quaternion lookRotation = Quaternion.LookRotation(pos);
                          transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * speedOfLook);
                          moveTime += Time.deltaTime;
                          if (moveTime >= StayTime)
                          {
                              moveTime = 0;
                          }
                      }
                  }
              }
        }

        else if(AlertMotions.Equals(AlertBehaviour.FOLLOWER) && Alerted)
         {
             if (PlayerTaregt == null)
             {
                 PlayerTaregt = GameObject.FindGameObjectWithTag("Player").transform;
             }
             else
             {
                 doFire();

                 Vector3 pos = PlayerTaregt.position - transform.position;
                 pos.y = 0; //keep vector within xz plane

                 Quaternion lookRotation = Quaternion.LookRotation(pos);
                 transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * speedOfLook);
             }
         }

	}
    /// <summary>
    /// With a deadReplacement prefab, the enemy is swapped for it at once and its rigidbodies get
    /// an impulse; without one, the death animation plays and the enemy is destroyed after
    /// destroyTime.
    /// </summary>
    void Die()
    {
        if (deadReplacement)
        {
            print("DeathReplacemnt is calling");
            // Points from the player to the enemy, so the body pieces are pushed away from the
            // shooter.
            Vector3 pos = transform.position - PlayerTaregt.position;

            // The replacement is spawned with the enemy's position and rotation, and every
            // rigidbody in its hierarchy gets an impulse of hitForce, 0.2 by default.
            GameObject dPref = Instantiate(deadReplacement, transform.position, transform.rotation);

            Transform[] allChildren = dPref.GetComponentsInChildren<Transform>();

            foreach(Transform tr in allChildren)
            {
                if (tr.gameObject.GetComponent<Rigidbody>())
                {
                   tr.gameObject.GetComponent<Rigidbody>().AddForce(pos.normalized * hitForce, ForceMode.Impulse);
                }
            }
            // The enemy goes away at once, and the replacement is destroyed after destroyTime.
            Destroy(gameObject);
            Destroy(dPref, destroyTime);
            return;

        }

        else
        {
                print("DeathReplacemnt is not calling");
			// The Death trigger plays on the live enemy while the agent is stopped.
			Anim.SetTrigger("Death");
			Agent.speed = 0;
			Agent.acceleration = 80;
			Agent.velocity = Vector3.zero;
            Agent.Stop();
			Destroy(gameObject,destroyTime);
        }
    }
    /// <summary>
    /// Copies src's world position and rotation onto dst, then for each child of dst looks for a
    /// child of src with the same name and recurses into it; children with no match keep their own
    /// pose.
    /// </summary>
    static void CopyTransformsRecurse(Transform src, Transform dst)
    {
        dst.position = src.position;
        dst.rotation = src.rotation;
        foreach(Transform child in dst)
        {
            // Match the transform with the same name
            var curSrc = src.Find(child.name);
            if (curSrc)
            {
                CopyTransformsRecurse(curSrc, child);
            }
        }
    }
}
