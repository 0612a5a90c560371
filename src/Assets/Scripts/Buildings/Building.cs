using UnityEngine;

/// <summary>
/// All lifecycle methods are empty; this component adds no behaviour.
/// </summary>
public class Building : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate()
    {
        
    }
}
