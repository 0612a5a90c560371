using UnityEngine;

public class Points : MonoBehaviour
{
    /// <summary>
    /// Holds path points; there is no behaviour of its own.
    /// </summary>
    public Transform[] points; //路径点
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
