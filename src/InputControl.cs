using UnityEngine;

/// <summary>
/// The fire button: a shot that meets an enemy starts the bullet cam; any other shot alerts the level,
/// and one that meets a civilian fails it.
/// </summary>
public class InputControl : MonoBehaviour
{
    public GameObject canvasScope;
    public float fireAlertDelay = 1f;

    void Start()
    {
        GameController.Instance.inputContol = this;
    }

    public void Fire()
    {
        Transform gunPoint = GameController.Instance.actCam.BulletInstTransform;
        RaycastHit hit;
        bool hitSomething = Physics.Raycast(gunPoint.position, gunPoint.forward, out hit, 250);

        if (hitSomething && (hit.transform.gameObject.tag == "EnemyHead" || hit.transform.gameObject.tag == "EnemyBody"))
        {
            GameController.Instance.actCam.StartActionCamera = true;
        }
        else
        {
            if (hitSomething && hit.transform.GetComponentInParent<RoumerWalk>())
                hit.transform.GetComponentInParent<RoumerWalk>().ApplyDamage(100);
            GameController.Instance.levelControl.FireAlertRun(fireAlertDelay);
        }
    }
}
