using UnityEngine;

public class AddQEffect : MonoBehaviour
{
    public GameObject master;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Follows master every frame; once master is gone the effect stays where it last was.
        if (master)
        {
            transform.position = master.transform.position;
        }
    }

    public void Starter(GameObject master)
    {
        this.master = master;
    }
}
