/*
 * Runs straight-line dashes for several units at once, stored as four parallel lists that share
 * one index: the unit, its direction, the distance still to travel and a target point.
 * AddMovementGameObject appends to all four; each Update first finalises units whose distance has
 * run out, then advances the rest. On finishing, a unit gets control back, its collider stops
 * being a trigger, it turns toward CentralServer.toPoint and a skill_q instance is spawned as its
 * child.
 */
using System.Collections.Generic;
using UnityEngine;

public class Movements : MonoBehaviour
{
    public GameObject skill_q;
    private List<GameObject> movementGameObject = new List<GameObject>();
    private List<Vector3> directionList = new List<Vector3>();
    private List<float> movementDistance = new List<float>();
    private List<Vector3> toPoint = new List<Vector3>();

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (movementDistance.Count != 0) //列表中有移动单位
        {
            for (int i = 0; i < movementDistance.Count; i++)
            {
                // A unit whose distance went negative in the move loop is finished here on the
                // next frame, one Update after its last step.
                if (movementDistance[i] <= 0) //修正移动结果
                {
                    movementGameObject[i].GetComponent<Data>().movementStop = false;
                    movementGameObject[i].GetComponent<Data>().movementContorl = true;
                    movementGameObject[i].GetComponent<Collider2D>().isTrigger = false; //回碰撞体
                    Vector3 _toPoint = Camera.main.GetComponent<CameraControl>().centralServer
                        .GetComponent<CentralServer>().toPoint;
                    TurnTo(movementGameObject[i].transform.Find("Direction").gameObject, _toPoint, 0f); //移动y后回正对着鼠标
                    Instantiate(skill_q, movementGameObject[i].transform.position, Quaternion.identity)
                        .transform.SetParent(movementGameObject[i].transform);
                    // All four lists lose index i together; otherwise later entries would pair a
                    // unit with another unit's direction and distance.
                    movementDistance.RemoveAt(i);
                    directionList.RemoveAt(i);
                    movementGameObject.RemoveAt(i);
                    toPoint.RemoveAt(i);
                }
            }
        }

        if (movementGameObject.Count != 0) //距离清为零后不操作
        {
            for (int i = 0; i < movementGameObject.Count; i++)
            {
                if (movementDistance[i] > 0)
                {
                    Vector3 _posit = movementGameObject[i].transform.position; //上一帧位置
                    // Speed is three times the unit's max_movement_speed, applied per second
                    // through deltaTime.
                    float _moveSpeed = movementGameObject[i].GetComponent<Data>().abilitys.max_movement_speed * 3f; //移动速度
                    movementGameObject[i].transform.position += directionList[i] * Time.deltaTime * _moveSpeed;
                    Vector3 _length = movementGameObject[i].transform.position - _posit; //移动量
                    float _length2 = _length.magnitude;
                    // Subtracts the distance actually moved, measured from the before and after
                    // positions.
                    movementDistance[i] -= _length2;
                    // Overshoot pulls back along the direction by the negative remainder: with 0.2
                    // left and a 0.3 step, the remainder is -0.1 and the unit moves 0.1 back,
                    // exact when direction has length 1.
                    if (movementDistance[i] < 0)
                    {
                        //多移动校对
                        movementGameObject[i].transform.position += directionList[i] * movementDistance[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// //添加一个需要移动的物体
    /// </summary>
    /// <param name="who">移动主体</param>
    /// <param name="direction">方向</param>
    /// <param name="distance">距离</param>
    public void AddMovementGameObject(GameObject who, Vector3 direction, float distance, Vector3 topoint)
    {
        movementGameObject.Add(who);
        directionList.Add(direction);
        movementDistance.Add(distance);
        this.toPoint.Add(topoint);
    }

    /// <summary>
    /// //转向特定的位置，case单独应用
    /// </summary>
    /// <param name="who">转向主体</param>
    /// <param name="target">目标点（启用物体坐标，用下个方法）</param>
    /// <param name="angel">方向偏移角度</param>
    private void TurnTo(GameObject who, Vector3 target, float angel)
    {
        Vector3 direction = target - who.transform.position;
        // Both excluded vectors have zero x and y, so there is no heading to face and the rotation
        // is kept.
        if (!(direction == new Vector3(0, 0, -10) || direction == Vector3.zero))
        {
            // Angle is measured clockwise from +y: direction (1,0) gives Atan2 of 90° and z =
            // -450, the same as -90, pointing the object's up axis to the right.
            who.transform.localEulerAngles = new Vector3(0f, 0f, -360 + angel - Mathf.Atan2(direction.x, direction.y) * 180 / Mathf.PI);
        }
    }

}
