/*
 * Moves a projectile along its local x axis and damages the units it touches. Set must give it a
 * master before it moves. Its lifetime counts down only while it moves, so it travels about 10.5
 * units over its 1-second life and then destroys itself.
 */
using UnityEngine;

public class Skills : MonoBehaviour
{
    private GameObject master;
    private float setmovementSpeed = 10.5f;
    private float setlifeTime = 1f;
    private float attackPower;
    private Vector3 direction;
    public GameObject hitobj;

    private float runTime;
    private float stoptime;
    private bool off;
    // Start is called before the first frame update
    void Start()
    {
        runTime = setlifeTime;
        stoptime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (runTime <= 0)
        {
            // 刪除子彈物件
            Destroy(gameObject, 0f);
        }
        else
        {
            // 子彈發射後開始進入運動+消滅判斷
            if (master)
            {
                // stoptime starts at 0, so each frame with a master moves the projectile and ages
                // it.
                if (stoptime <= 0)
                {
                    transform.Translate(setmovementSpeed * Time.deltaTime, 0f, 0f);
                    runTime -= Time.deltaTime;
                }
                else
                {
                    stoptime -= Time.deltaTime;
                }
            }
        }
    }
    public void Set(GameObject master, Vector3 direction)
    {
        this.master = master;
        this.direction = direction;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any Player or Soldier whose ID differs from the master's is hit, without a banner check.
        // The projectile is not destroyed on hit, so it can damage several units while it flies.
        if (collision && !off)
        {
            if (collision.tag == "Player" || collision.tag == "Soldier")
            {
                if (collision.GetComponent<Data>().ID != master.GetComponent<Data>().ID)
                {
                    if (collision.tag == "Soldier")
                    {
                        // Soldiers are pushed away from the projectile for 0.5 seconds at 95
                        // percent of its speed.
                        collision.gameObject.GetComponent<SoldierBehaviors>().BackOff(transform.position, 0.5f, setmovementSpeed*0.95f);
                    }
                    attackPower = master.GetComponent<Data>().abilitys.dynamic_attack_power;
                    float damageOutput = PublicStaticMethods.VitalityDown(master, collision.gameObject, false);
                    Camera.main.GetComponent<CameraControl>().showtext.GetComponent<TextControl>().CreateText(collision.gameObject, damageOutput.ToString(), new Color(1, 0.7f, 0, 1), 1.5f, false);
                    // Vitality is clamped at 0 before the HP bar child is refreshed.
                    if (collision.GetComponent<Data>().abilitys.dynamic_vitality < 0)
                    {
                        collision.GetComponent<Data>().abilitys.dynamic_vitality = 0;
                    }
                    collision.gameObject.transform.Find("HPLine").GetComponent<LIfeBarControl>().UpdateDisplay();
                    Instantiate(hitobj, collision.transform.position, Quaternion.identity);
                }
            }
        }

    }
}
