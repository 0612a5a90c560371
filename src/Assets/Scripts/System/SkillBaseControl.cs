using UnityEngine;

public class SkillBaseControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Moves the object onto layer 20 at start, overriding the layer it was spawned with.
        this.gameObject.layer = 20;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
