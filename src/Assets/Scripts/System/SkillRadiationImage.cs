using UnityEngine;

public class SkillRadiationImage : MonoBehaviour
{
    private float sizes = 1.2f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Grows toward scale 1.2 by 30% of the remaining gap each frame, for example 1.0 to 1.06,
        // and destroys itself once within 0.01. The speed depends on frame rate.
        if (transform.localScale.x < sizes)
        {
            float alspace = sizes - transform.localScale.x;
           
            if(alspace <= 0.01f)
            {
                Destroy(this.gameObject);
            }
            else
            {
                transform.localScale += new Vector3(alspace * 0.3f, alspace * 0.3f, 0);
            }
        }
        
    }
}
