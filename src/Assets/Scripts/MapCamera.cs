using UnityEngine;

public class MapCamera : MonoBehaviour
{
    // Start is called before the first frame update
    private float sizeNumber = 0.3f; //缩放大小
    private Camera thisCamera;
    void Start()
    {
        thisCamera = this.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Width is scaled by height/width to follow the aspect ratio: at 1920x1080 the rect is
        // about 0.169 wide and 0.25 high.
        float s = (float)Screen.height / Screen.width; //分辨率系数

        thisCamera.rect = new Rect(0,0, sizeNumber * s, sizeNumber - 0.05f); //设置视角

        if (Input.GetKey(KeyCode.Mouse0))
        {
            Vector3 MousePosition = thisCamera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 m = Input.mousePosition;

            // Only presses inside the minimap pixel rect, which starts at the screen origin, move
            // the main camera.
            if(m.x <= thisCamera.pixelWidth && m.y <= thisCamera.pixelHeight && m.x >= 0 && m.y >= 0)
            {
                Camera.main.transform.position = MousePosition;
            }

        }
    }
}
