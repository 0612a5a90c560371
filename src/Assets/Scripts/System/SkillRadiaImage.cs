using UnityEngine;

/// <summary>
/// Neither Start nor Update does anything.
/// </summary>
public class SkillRadiaImage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
