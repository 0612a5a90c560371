using UnityEngine;

public class CritNumberControl : MonoBehaviour
{
    private float speed = 10f;// 生长速度
    private float targetSize; // 目标大小

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float s = transform.localScale.y;
        if(s < targetSize)
        {
            // Grows by a fraction of the remaining gap each frame, easing toward targetSize; an
            // overshoot is clamped and z set to 1.
            float ss = (targetSize - s) * speed * Time.deltaTime;
            transform.localScale += new Vector3(ss, ss, 0);
            if (transform.localScale.y > targetSize)
            {
                transform.localScale = new Vector3(targetSize, targetSize, 1);
            }
        }
    }

    public void SetTargetSize(float n)
    {
        targetSize = n;
    }

}
