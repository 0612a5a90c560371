using UnityEngine;

public class AttackHIt : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.Rotate(0,0, Random.Range(0,360));
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame removes scale*deltaTime*10 from x and y, so the mark shrinks fast and is
        // destroyed at 0.1.
        transform.localScale -= new Vector3(transform.localScale.x/5, transform.localScale.y/5, 0) * Time.deltaTime * 50;

        if(transform.localScale.x <= 0.1f || transform.localScale.y <= 0.1f)
        {
            Destroy(gameObject, 0);
        }
    }
}
