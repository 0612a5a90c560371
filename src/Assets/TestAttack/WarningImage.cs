/*
 * Grows the object's scale toward a target set by SetTargetSize, quickly at first and slowing as
 * it nears the target.
 */
using UnityEngine;

public class WarningImage : MonoBehaviour
{
    float targetSize;
    float speed=10;

    void Start()
    {

    }


    void Update()
    {
        float size = transform.localScale.y;
        if (size < targetSize)
        {
            // Each step is proportional to the remaining gap. For example, gap 2 × 10 × 0.02 s =
            // 0.4.
            float speed1 = (targetSize - size) * speed * Time.deltaTime;
            transform.localScale+=new Vector3(speed1, speed1, 0) ;
            if (transform.localScale.y > targetSize)
            {
                
                // Clamping also sets z to 1. Nothing ever shrinks the object.
                transform.localScale = new Vector3(targetSize, targetSize,1);
            }
        }

    }

    public void SetTargetSize(float n)
    {
        targetSize = n;
    }
}
