/*
 * Drives a defensive building. A radar sprite spins every frame. While a target is set and the
 * building isn't broken, a laser sprite is stretched to the target and homing projectiles fire in
 * cycles of wind-up, shot and cooldown. The target is set only through SetAttackTarget. Each
 * projectile receives the target and this building through Sets, and the sound and warning effects
 * are reached through the main camera's CameraControl.
 */
using UnityEngine;

public class Behaviors : MonoBehaviour
{
    public GameObject radarGameObject;
    public GameObject buttlebule;
    public GameObject buttlered;

    public GameObject lasers;
    public GameObject warningImage;

    private GameObject laser;
    private GameObject attackTarget;
    private GameObject runButtle;

    /// <summary>
    /// Remaining cooldown in seconds; while above zero, neither the wind-up nor a shot can start.
    /// </summary>
    public float attackSpeed;
    /// <summary>
    /// Remaining wind-up in seconds before a shot; it counts down only when the cooldown is over, a
    /// target exists and this building has no live projectile.
    /// </summary>
    public float attackBeforetime;
    private float attackPower;

    /// <summary>
    /// The laser prefab's own x scale, captured once when the laser is created, so each stretch
    /// multiplies the original width instead of compounding on the last one.
    /// </summary>
    private float basex;

    private Data data;
    private float setAttackSpeed = 1.6f;
    private float setAttackBeforeTime = 0.25f;
    // Start is called before the first frame update
    void Start()
    {
        radarGameObject.transform.Rotate(0, 0, Random.Range(0, 360));
        // A zero cooldown means the first shot at a new target comes after only the 0.25 s
        // wind-up.
        attackSpeed = 0;
        attackBeforetime = setAttackBeforeTime;
        data = gameObject.GetComponent<Data>();
    }
    /// <summary>
    /// ID of the target whose warning has already been shown; -1 means none, so the warning plays
    /// once per targeting instead of every frame.
    /// </summary>
    private int removeTargetID = -1;
    // Update is called once per frame
    void Update()
    {
        radarGameObject.transform.Rotate(0, 0, 1);
        if(attackSpeed > 0)
        {
            attackSpeed -= Time.deltaTime;
        }else if (attackTarget)
        {
            // Destroyed Unity objects compare equal to null, so a new shot waits until the
            // previous projectile is gone; with the 1.6 s cooldown plus the 0.25 s wind-up, shots
            // are at least 1.85 s apart.
            if(runButtle == null)
            {
                if(attackBeforetime > 0)
                {
                    attackBeforetime -= Time.deltaTime;
                }
                else if (!data.broken)
                {
                    string tag = data.banner;
                    string tagPlayer = Camera.main.gameObject.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().GetPlayer().GetComponent<Data>().banner;
                    if (tag == "Blue")
                        runButtle = Instantiate(buttlebule, transform.position, Quaternion.identity);
                    else
                        runButtle = Instantiate(buttlered, transform.position, Quaternion.identity);
                    // Projectiles whose banner matches the player's are tinted blue and all others
                    // orange, whichever prefab was chosen above.
                    if (tag == tagPlayer)
                        runButtle.GetComponent<SpriteRenderer>().color = new Color(0, 0.3f, 1,1);
                    else
                        runButtle.GetComponent<SpriteRenderer>().color = new Color(1, 0.3f, 0, 1);
                    Camera.main.GetComponent<CameraControl>().audioManager.GetComponent<SoundManager>().PlayerDTAttack(3, transform.position);
                    runButtle.GetComponent<Buttles>().Sets(attackTarget, gameObject);
                    attackBeforetime = setAttackBeforeTime;
                    attackSpeed = setAttackSpeed;
                }
            }
        }
        else
        {
            // Having no target restarts the wind-up, so the next target gets the full delay.
            attackBeforetime = setAttackBeforeTime;
        }

        if (attackTarget && !GetComponent<Data>().broken)
        {
            float distance = (attackTarget.transform.position - transform.position).magnitude;
            if (laser)
            {
                laser.SetActive(true);
                // Stretch along x so the laser reaches the target; with a base of 0.5 and a
                // distance of 6 the x scale becomes 3.
                laser.transform.localScale = new Vector3(distance * basex, laser.transform.localScale.y, laser.transform.localScale.z);
                PublicStaticMethods.TurnTo(laser, attackTarget.transform.position, 90);
            }
            else
            {
                laser = Instantiate(lasers, transform.position, Quaternion.identity);
                basex = laser.transform.localScale.x;
                laser.transform.localScale = new Vector3(distance * basex, laser.transform.localScale.y, laser.transform.localScale.z);
                PublicStaticMethods.TurnTo(laser, attackTarget.transform.position, 90);
            }
            // Only a newly seen player target with ID 0 triggers the warning sound and a marker
            // parented 1.7 units above it, which is destroyed after one second.
            if (attackTarget.GetComponent<Data>().ID != removeTargetID)
            {
                if (attackTarget.tag == "Player" && attackTarget.GetComponent<Data>().ID != removeTargetID)
                {
                    if (attackTarget.GetComponent<Data>().ID == 0)
                    {
                        Camera.main.GetComponent<CameraControl>().audioManager.GetComponent<SoundManager>().Warning(2);
                        removeTargetID = attackTarget.GetComponent<Data>().ID;
                        GameObject temp = Instantiate(warningImage, attackTarget.transform.position + new Vector3(0, 1.7f, 0), Quaternion.identity);
                        temp.transform.SetParent(attackTarget.transform);
                        temp.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                        temp.GetComponent<WarningImage>().SetTargetSize(0.4f);
                        Destroy(temp, 1);
                    }

                }
            }
        }
        else
        {
            if (laser)
            {
                laser.SetActive(false);
            }
            // Cleared so the warning can show again the next time a target is held.
            removeTargetID = -1;
        }
    }
    public void SetAttackTarget(GameObject attacktarget)
    {
        attackTarget = attacktarget;
    }
    public GameObject GetAttackTarget()
    {
        return attackTarget;
    }
}
