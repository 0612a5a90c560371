/*
 * Moves a homing projectile toward its target each frame and, on touching that exact target, deals
 * damage on behalf of the building that fired it and removes itself. Sets must run right after
 * Instantiate, because an Update that finds target or master null destroys the projectile.
 */
using UnityEngine;

public class Buttles : MonoBehaviour
{
    private GameObject target;
    private GameObject master;
    private float speed = 4;

    public GameObject hitAni;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (target && master)
        {
            // A target whose switchs.switchTarget is set cancels the shot.
            if (!target.GetComponent<Data>().switchs.switchTarget)
            {
                // Moves speed (4) units per second toward the target's current position, so the
                // projectile follows a moving target.
                transform.position += (target.transform.position - transform.position).normalized * Time.deltaTime * speed;
            }
            else
            {
                Destroy(this.gameObject, 0);
            }
        }
        else
        {
            Destroy(this.gameObject, 0);
        }
    }
    public void Sets(GameObject target, GameObject master)
    {
        this.target = target;
        this.master = master;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision)
        {
            if (target && master)
            {
                // Both tag and Data ID must match, so other objects with the same tag pass through
                // and only the assigned target is hit.
                if (collision.tag == target.tag && collision.gameObject.GetComponent<Data>().ID == target.GetComponent<Data>().ID)
                {
                    PublicStaticMethods.VitalityDown(master, target, false);
                    if(master.tag == "BlueDT" || master.tag == "RedDT")
                    {
                        Camera.main.GetComponent<CameraControl>().audioManager.GetComponent<SoundManager>().PlayerDTAttack(4, transform.position);
                        Vector3 a = target.transform.position - transform.position;
                        GameObject hit = Instantiate(hitAni, transform.position + a.normalized*0.1f, Quaternion.identity);
                        hit.GetComponent<SpriteRenderer>().color = transform.GetComponent<SpriteRenderer>().color;
                    }
                    Destroy(this.gameObject, 0);
                }
            }else
            {
                Destroy(this.gameObject, 0);
            }
            
        }
    }

    public void SetSize(float size)
    {
        // Divides the current scale, so a size of 2 turns a scale of 1 into 0.5; z is set to 0.
        transform.localScale = new Vector3(transform.localScale.x / size, transform.localScale.y / size, 0);
    }
}
