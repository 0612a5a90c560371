/*
 * Obstacle probe driven by right-clicks: it aims the object at the mouse and casts two 2D rays,
 * from rayPointL and rayPointR along their up axes, against layer 20 only. Hits spawn hitPoint
 * markers and draw debug lines. If both rays hit, it sweeps each side in 5° steps to mark where
 * the obstacle ends and then restores the rotation; if only one hits, it turns away from that side
 * until the ray clears and steps forward past the last hit distance.
 */
using UnityEngine;

public class Pathfinding : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject hitPoint;
    public GameObject gotoPoint;
    public GameObject rayPointL;
    public GameObject rayPointR;
    private Vector3 toPoint;

    void Start()
    {
        toPoint = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        //根据射线转方向
        if (Input.GetKeyDown(KeyCode.Mouse1))
        {
            Vector3 _mouseWorldPosit = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // ScreenToWorldPoint keeps the camera's z, so 10 is added to z before the distance is
            // measured; that distance becomes the length of every ray.
            _mouseWorldPosit = _mouseWorldPosit + new Vector3(0f, 0f, 10f); //射线判定暂时写死不能动了
            float _dis = (_mouseWorldPosit - this.transform.position).magnitude; //射线距离
            NextPoint(_mouseWorldPosit, _dis);
        }
    }

    Vector3 NextPoint(Vector3 mousePoint, float rayDistance)
    {
        float _angle = 0; //角度偏移量
        Vector3 _direction = mousePoint - this.transform.position; //计算向量
        // Faces the mouse with the same clockwise-from-up formula as the TurnTo helpers; _angle is
        // the local constant 0.
        this.transform.localEulerAngles = new Vector3(0f, 0f, -360 + _angle - Mathf.Atan2(_direction.x, _direction.y) * 180 / Mathf.PI);
        // 1 << 20 is a layer mask selecting layer 20 only.
        RaycastHit2D hit_L = Physics2D.Raycast(rayPointL.transform.position, rayPointL.transform.up, rayDistance, 1 << 20);
        RaycastHit2D hit_R = Physics2D.Raycast(rayPointR.transform.position, rayPointR.transform.up, rayDistance, 1 << 20);
        bool _hit_L = false;
        bool _hit_R = false;
        // When both rays hit, _hitDis ends up with the right ray's distance because it is assigned
        // last.
        float _hitDis = 0;
        if (hit_L.collider)
        {
            Instantiate(hitPoint, hit_L.point, Quaternion.identity);
            Debug.DrawLine(rayPointL.transform.position, hit_L.point, Color.green);
            _hit_L = true;
            _hitDis = hit_L.distance;
        }
        if (hit_R.collider)
        {
            Instantiate(hitPoint, hit_R.point, Quaternion.identity);
            Debug.DrawLine(rayPointR.transform.position, hit_R.point, Color.green);
            _hit_R = true;
            _hitDis = hit_R.distance;
        }

        if (_hit_L && _hit_R)
        {
            Quaternion _startQua = this.transform.rotation;
            float _turnAngle = 5f; //角度分段值
            // 180 / 5 gives 36 steps, so each sweep covers at most 180° and stops at the first
            // step whose ray finds nothing.
            for (int i = 0; i < (180 / _turnAngle); i++)
            {
                // A negative z rotation turns clockwise; this sweep only marks hits, and the
                // rotation is put back afterwards so the heading is unchanged.
                this.transform.Rotate(0f, 0f, -_turnAngle);
                RaycastHit2D _rayTestL = Physics2D.Raycast(rayPointL.transform.position, rayPointL.transform.up, rayDistance, 1 << 20);
                if (_rayTestL.collider)
                {
                    Instantiate(hitPoint, _rayTestL.point, Quaternion.identity);
                    Debug.DrawLine(rayPointL.transform.position, _rayTestL.point, Color.green, 2f);
                }
                else
                {
                    break;
                }
            }

            this.transform.rotation = _startQua;
            // Mirror sweep counterclockwise for the right ray, again restored afterwards.
            for (int i = 0; i < (180 / _turnAngle); i++)
            {
                this.transform.Rotate(0f, 0f, _turnAngle);
                RaycastHit2D _rayTestR = Physics2D.Raycast(rayPointR.transform.position, rayPointR.transform.up, rayDistance, 1 << 20);
                if (_rayTestR.collider)
                {
                    Instantiate(hitPoint, _rayTestR.point, Quaternion.identity);
                    Debug.DrawLine(rayPointR.transform.position, _rayTestR.point, Color.green, 2f);
                }
                else
                {
                    break;
                }
            }

            this.transform.rotation = _startQua;
        } //双侧命中
        else if (_hit_L)
        {
            float _minAngle = 5f; //角度分段值
            // Starts from the first hit distance and keeps the distance of the last ray that still
            // hit.
            float _hitDis2 = _hitDis;
            for (int i = 0; i < (180 / _minAngle); i++)
            {
                this.transform.Rotate(0f, 0f, -_minAngle);
                RaycastHit2D _rayTestL = Physics2D.Raycast(rayPointL.transform.position, rayPointL.transform.up, rayDistance, 1 << 20);
                if (_rayTestL.collider)
                {
                    Instantiate(hitPoint, _rayTestL.point, Quaternion.identity);
                    Debug.DrawLine(rayPointL.transform.position, _rayTestL.point, Color.green);
                    _hitDis2 = _rayTestL.distance;
                }
                else
                {
                    break;
                }
            }

            // Moves along the new local up axis, 0.5 past the last measured hit, keeping the
            // rotated heading.
            this.transform.Translate(0f, _hitDis2 + 0.5f, 0f);
        } //左侧撞
        else if (_hit_R)
        {
            float _minAngle = 5f; //角度分段值
            float _hitDis2 = _hitDis;

            for (int i = 0; i < (180 / _minAngle); i++)
            {
                // A right-side hit turns counterclockwise, the mirror of the left case.
                this.transform.Rotate(0f, 0f, _minAngle);
                RaycastHit2D _rayTestR = Physics2D.Raycast(rayPointR.transform.position, rayPointR.transform.up, rayDistance, 1 << 20);
                if (_rayTestR.collider)
                {
                    Instantiate(hitPoint, _rayTestR.point, Quaternion.identity);
                    Debug.DrawLine(rayPointR.transform.position, _rayTestR.point, Color.green);
                    _hitDis2 = _rayTestR.distance;
                }
                else
                {
                    break;
                }
            }

            this.transform.Translate(0f, _hitDis2 + 0.5f, 0f);
        } //右侧撞

        return Vector3.zero;
    }
}
