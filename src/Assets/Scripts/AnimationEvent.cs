using UnityEngine;

public class AnimationEvent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Destroys the whole object; the name argument is not used.
    /// </summary>
    public void Destroys(string name)
    {
        Destroy(gameObject);
    }
}
