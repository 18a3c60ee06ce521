/*
 * Forwards hits on this collider object to its ShipEnemy parent, using either its own Damage value
 * or a damage amount passed in by the weapon, and can resize and switch its SphereCollider for
 * detection.
 */
using UnityEngine;

public class HitPoint : MonoBehaviour
{
	private bool canDetectPlayer = false;
	private bool canAllowAlert;
	private bool canAlertOthers = false;

	public ShipEnemy _Parent;
	public float Damage = 105;
	
	void Start()
	{
	
	}
    public void doDetect(float radius, bool value, bool alertOthers)
    {
        canDetectPlayer = value;
        canAllowAlert = alertOthers;
        GetComponent<SphereCollider>().radius = radius;
        GetComponent<SphereCollider>().enabled = value;
    }
	public void alertOthers(bool value)
	{
		canAlertOthers = value;
	}
	/// <summary>
	/// With the default Damage of 105 and the enemy's default TotalHelath of 100, one call takes
	/// health to -5, which getDamage clamps to 0 and treats as a kill.
	/// </summary>
	public void ApplyDamage()
	{
		_Parent.getDamage(Damage);
	}
	public void ApplyDamage(float _weaponDamage)
	{
		_Parent.getDamage(_weaponDamage);
	}
}
