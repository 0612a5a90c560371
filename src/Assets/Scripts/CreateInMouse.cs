using UnityEngine;

/// <summary>
/// All callbacks are empty, so this component has no effect.
/// </summary>
public class CreateInMouse : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void LateUpdate()
    { 
        
    }

    private void FixedUpdate()
    {
        
    }

}
