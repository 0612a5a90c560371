/*
 * Follows the player held by server while b is set. Beyond 5 units it moves at vspeed; within 5
 * units it keeps closing in while its speed decays. With b off, it calls TurnTo toward its
 * previous-frame position whenever it has moved.
 */
using UnityEngine;

public class DragonRotate : MonoBehaviour
{
    private Vector3 startpos;
    private GameObject master;
    public CentralServer server;
    private float vspeed;
    public bool b;
    // Start is called before the first frame update
    void Start()
    {
        startpos = transform.position;
        vspeed = 3;
    }

    // Update is called once per frame
    void Update()
    {
        if (!master)
        {
            master = server.player;
        }

        if (master && b)
        {
            float f = (master.transform.position - transform.position).magnitude;

            if(f > 5)
            {
                Debug.Log("距离:"+ f);
                Vector3 v = (master.transform.position - transform.position).normalized;

                if((master.transform.position - transform.position + v).magnitude < 5)
                {
                    transform.position = (master.transform.position - transform.position).normalized * 5;
                    Debug.Log("<");
                }
                else
                {
                    transform.position += v * Time.deltaTime * vspeed;
                    Debug.Log(">");
                }

                // Speed recovers by 0.05 per frame while under 3, so it can end slightly above 3.
                if (vspeed < 3)
                {
                    vspeed += 0.05f;
                }
                
            }
            else
            {
                transform.position += (master.transform.position - transform.position).normalized * Time.deltaTime * vspeed;
                // Inside the 5-unit range, speed decays by 5% per frame: 3, 2.85, 2.7075 and so
                // on.
                vspeed -= vspeed * 0.05f;
            }
        }

        if (!b)
        {
            if ((transform.position - startpos) != new Vector3(0, 0, 0))
            {
                PublicStaticMethods.TurnTo(gameObject, startpos, 90); //转动
            }
        }

        // This is stored last, so the next frame compares against this frame's position.
        startpos = transform.position;
    }
}
