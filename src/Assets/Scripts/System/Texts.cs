/*
 * Animates one floating text until it destroys itself. Awake picks a start speed n of 0.15 to 0.44
 * and an upward-leaning direction. By default the text slides that way while n decays
 * exponentially at about 5 per second and the growing negative term (n - d) * d bends the path
 * downward. It is removed once n reaches 0.01, roughly 0.5 to 0.8 seconds later. Starter instead
 * makes it rise straight up at 5 units per second for 0.6 seconds.
 */
using UnityEngine;

public class Texts : MonoBehaviour
{
    private float n;
    private float d;

    private float speed = 50;
    private Vector3 v3;
    private float setTime = 0.6f;
    private bool toup;
    private float timer;
    // Awake 在实例化时调用，早于 Starter
    void Awake()
    {
        n = Random.Range(15, 45) * 0.01f;
        d = n;
        
        v3 = new Vector3(Random.Range(-45, 45) * 0.01f, Random.Range(45, 90) * 0.01f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (toup)
        {
            if (timer <= setTime)
            {
                transform.position += v3 * Time.deltaTime * speed * 0.1f;
                timer += Time.deltaTime;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (n <= 0.01f)
            {
                Destroy(this.gameObject);
                return;
            }

            transform.position += v3.normalized * n * Time.deltaTime * speed;

            transform.position += new Vector3(0, (n - d) * d, 0) * Time.deltaTime * speed;
            n -= n * 0.1f * Time.deltaTime * speed;
        }
    }

    public void Starter()
    {
        toup = true;
        v3 = Vector3.up;
        n = 0;
    }
}
