// Stand-in for the first-person player asset: the player's hit points and the weapon's zoom. The
// other classes of the asset are named by the scripts but none of their members is called.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
    bool dead;

    // At 0 hit points the player dies once and the level fails.
    public void ApplyDamage(float damage, Transform attacker, bool isMelee)
    {
        if (dead)
            return;
        hitPoints -= damage;
        if (hitPoints <= 0f)
        {
            hitPoints = 0f;
            dead = true;
            GameController.Instance.GS_Controller.LevelFailed(1.0f);
        }
    }
}

public class WeaponBehavior : MonoBehaviour
{
    public float zoomFOV = 55f;
}

public class PlayerWeapons : MonoBehaviour
{
}

public class FPSRigidBodyWalker : MonoBehaviour
{
}

public class RemoveBody : MonoBehaviour
{
}
