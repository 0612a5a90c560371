using UnityEngine;

public class TestPlayerControl : MonoBehaviour
{
    Vector3 mousepos;
    bool stop;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The target updates only while the right button is held; the last point stays after
        // release.
        if (Input.GetKey(KeyCode.Mouse1))
        {
            mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    private void FixedUpdate()
    {
        // z is forced to 0 so movement stays on the 2D plane.
        stop=PublicStaticMethods.ToMove(gameObject, new Vector3(mousepos.x, mousepos.y, 0), 3);
        PublicStaticMethods.TurnTo(gameObject, new Vector3(mousepos.x, mousepos.y, 0), 0);
    }
}
