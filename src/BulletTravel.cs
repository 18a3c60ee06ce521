/*
 * Moves the bullet forward along its own facing and records how far it has come from its start.
 * While a forward raycast hits an enemy-tagged object within 250 units, it stores the distance to
 * that object in fromDistance, which ActionCamera reads to choose stages. On entering an enemy
 * trigger, it damages the enemy, plays the enemy's death sound, raises isLastPartActive,
 * deactivates itself and schedules RegainItems.
 */
using UnityEngine;

public class BulletTravel : MonoBehaviour {

	public float BulletSpeed = 10;
	public Transform[] BulletPoints;
	Vector3 Startingpoint;
	public float Distance;
    public bool isLastPartActive;
    public float fromDistance;
    public bool regainCheck;

	void Start () {
		Startingpoint = transform.position;
	}

	void Update () {

		transform.Translate (Vector3.forward * Time.deltaTime * BulletSpeed);
	
	}

	void FixedUpdate(){

		// Straight-line distance, so any sideways motion still counts toward ActionCamera's stage
		// thresholds.
		Distance = Vector3.Distance (transform.position , Startingpoint);


	}

	void LateUpdate ()
	{
		RaycastHit hit;

		// When the ray misses, fromDistance keeps its previous value.
		if (Physics.Raycast (transform.position, transform.forward, out hit, 250)) {

			if (hit.transform.gameObject.tag == "EnemyHead" || hit.transform.gameObject.tag == "EnemyBody") {

				Debug.DrawRay (transform.position, transform.forward * 250, Color.blue, 50);
                // Measures to the hit object's origin, not to the surface point the ray struck.
                fromDistance = Vector3.Distance(hit.transform.position, transform.position);
            }

		}
	}

	void OnTriggerEnter(Collider other)
	{
        Debug.LogError("Collided With Trigger =" + other.transform.name);
        if (other.gameObject.tag == "EnemyBody" || other.gameObject.tag == "EnemyHead")
        {
            // Requires a HitPoint on the collider's object and a ShipEnemy on it or a parent.
            other.gameObject.GetComponent<HitPoint>().ApplyDamage(155);
            GameController.Instance.actCam.ActionCamAudioSource.PlayOneShot(other.gameObject.GetComponentInParent<ShipEnemy>().DeadSound);
            isLastPartActive = true;


            BulletSpeed = 0;
            gameObject.SetActive(false);


            Invoke("RegainItems", 2.0f);

        }

    }


    void RegainItems()

	{


		// Undoes Spawnbullet's camera and canvas swap, and also hides the scope canvas.
		GameController.Instance.actCam.MainCamera.GetComponent<Camera> ().enabled = true;

		GameController.Instance.actCam.Camera.SetActive (false);

		GameController.Instance.actCam.CanvasObj.SetActive (true);
        GameController.Instance.inputContol.canvasScope.SetActive(false);

		// Clears the pending aim movement so the view does not jump when control returns.
		GameController.Instance.uiaim.deltaOfPointer = Vector2.zero;
        regainCheck = true;

	}

    private void OnCollisionEnter(Collision collision)
    {
        Debug.LogError("collision With =" + collision.transform.name);
    }


}
