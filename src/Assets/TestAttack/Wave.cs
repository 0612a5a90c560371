using UnityEngine;

public class Wave : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.localScale.x < 1)
        {
            // Scale grows 1 unit per second, so from 0 the wave lasts about one second.
            transform.localScale+=new Vector3(0.1f*Time.deltaTime,0.1f*Time.deltaTime,0)*10;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
