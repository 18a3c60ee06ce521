using UnityEngine;

public enum RoumerType { Walker, Hostage };

/// <summary>
/// A civilian or hostage in the level: hostages run when a shot is fired, and shooting any of them
/// fails the level.
/// </summary>
public class RoumerWalk : MonoBehaviour
{
    public static bool isInnoscent;
    public RoumerType R_Type;
    public float runSpeed = 2f;
    public Transform runPoint;
    bool shot;

    public void DoRunRoumer()
    {
        UnityEngine.AI.NavMeshAgent Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        Agent.speed = runSpeed;
        Agent.acceleration = 20f;
        Agent.Resume();
        GetComponent<Animator>().SetBool("isHostage", false);
        GetComponent<Animator>().SetBool("isRun", true);
        Agent.SetDestination(runPoint.position);
    }

    public void ApplyDamage(float damage)
    {
        if (shot)
            return;
        shot = true;
        isInnoscent = true;
        GameController.Instance.GS_Controller.innoscentKillLevelFailed();
    }
}
