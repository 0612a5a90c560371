/*
 * Moves this object toward the last right-clicked world point every frame, through
 * PublicStaticMethods.ToMove at speed 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class BypassObstacleTest : MonoBehaviour
{
    Vector3 toPoint;
    public GameObject wave;
    List<Vector3> toPointList = new List<Vector3>();

    void Start()
    {
        // Because it starts at its own position, it stays put until the first right-click.
        toPoint = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse1))
        {
            Vector3 end = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0,0,10);

            toPoint = end;
        }

        PublicStaticMethods.ToMove(gameObject, toPoint, 2);
    }
}
