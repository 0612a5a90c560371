/*
 * Moves the master's hover description onto this entry, offset 128 right and 75 down locally.
 */
using UnityEngine;

public class StoreItemSix : MonoBehaviour
{
  public  DragImage master;
  

    public void UpdatePosition()
    {
        master.mosueEnterDescribes.transform.position = transform.position;
        master.mosueEnterDescribes.transform.localPosition += new Vector3(128, -75, 0);
    }
}
