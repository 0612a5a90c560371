/*
 * Runs a timed spinning area attack for a Player. Starter checks the master's tag, stores
 * lifetime, strike interval and layer, and hangs a scaled sword under the master's Direction
 * child. Update does nothing until then. While started, each strike circle-casts around the skill,
 * damages qualifying targets and shows the damage as text. The parent's Direction child spins
 * every frame. When the lifetime runs out, the sword and the skill are destroyed and the server's
 * skillCBool is cleared.
 */
using UnityEngine;

public class TestCSkill : MonoBehaviour
{
    private GameObject master;
    public GameObject sword;
    private GameObject usesword;
    //是否启动
    private bool starter;
    //设置的攻击频率
    float setRate;
    //延时计算
    private float timer;
    //设置生命时长
    float setLifeTIme = 3;
    //生存时长计算
    private float lifeTImer=0;
    private CentralServer server;
    void Start()
    {

    }

    void Update()
    {
        if (!starter)
        {
            return;
        }
        // timer starts at 0, so the first strike lands on the first started frame. With rate 0.5
        // and time 3, that gives roughly six strikes.
        if (timer <= 0)
        {
            timer = setRate;
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 2.5f, Vector3.forward, 1, 1 << 10);
            SoundManager s = Camera.main.GetComponent<CameraControl>().soundManager;
            s.PlaySound(3, 0, transform.position);
            if (hits.Length != 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    // Any Player-tagged hit counts, but a Soldier counts only if its Data.banner
                    // is not "Blue".
                    if ((hits[i].transform.tag == "Player" ) || (hits[i].transform.tag == "Soldier" && hits[i].transform.GetComponent<Data>().banner!="Blue"))
                    {
                        // Only hits with a child named "Cir" take damage, and only while master
                        // still exists.
                        if (hits[i].transform.Find("Cir") && master)
                        {
                            float damage = PublicStaticMethods.VitalityDown(master, hits[i].transform.gameObject);
                            Camera.main.GetComponent<CameraControl>().showtext.GetComponent<TextControl>().CreateText(hits[i].transform.gameObject, damage.ToString(), new Color(1, 0.6f, 0, 1), 1.8f);
                        }
                    }
                }
                s.PlaySound(0, 0, transform.position);
            }

        }
        else
        {
            timer -= Time.deltaTime;
        }
        if (transform.parent)
        {
            // This is 20 * 50 = 1000 degrees per second.
            transform.parent.Find("Direction").transform.Rotate(0, 0, 20 * Time.deltaTime * 50);
        }
        if(lifeTImer>= setLifeTIme)
        {
            Destroy(usesword);
            Destroy(gameObject);
            // Destroy is deferred to the end of the frame, so this line still runs. server must be
            // set by Starter first.
            server.skillCBool = false;
        }
        else
        {
            lifeTImer += Time.deltaTime;
        }
    }

    public void Starter(GameObject master, CentralServer server, float time = 3, float rate = 0.5f, int layer = 0)
    {
        // A non-player master destroys the skill before starter is set, so Update stays idle.
        if (master.tag != "Player")
        {
            Destroy(gameObject);
            return;
        }
        setLifeTIme = time;
        starter = true;
        setRate = rate;
        gameObject.layer = layer;
        //Instantiate,第二个参数为位置，第三个为四元角度
        usesword = Instantiate(sword, master.transform.position, master.transform.Find("Direction").rotation);
        usesword.transform.localScale= new Vector3(2, 7, 1);
        // worldPositionStays keeps the sword's world pose and size when it is parented to the
        // turning Direction.
        usesword.transform.SetParent(master.transform.Find("Direction").transform, true);
        this.master = master;
        this.server = server;
    }


}
