/*
 * Moves a projectile in a straight line and bounces it off targets it reaches. Nothing happens
 * until Starter sets the direction, starts motion and schedules destruction after one second. Each
 * frame a 2D raycast as long as that frame's travel looks ahead for a hit instead of waiting for
 * collider events. On a Soldier or BlueDT hit, the camera's player deals damage and a sound plays.
 * The bullet is then placed just short of the hit point and its direction is mirrored around the
 * line from that point to the collider's centre.
 */
using UnityEngine;

public class TestBullet : MonoBehaviour
{
    Vector3 direction;
    private float speed = 50;
    bool onStart;
    Vector3 endPosition;
    bool inMaster;

    void Start()
    {

    }

    void Update()
    {
        if (onStart)
        {
            //直接使用射线检测

            float distance = ((direction * speed) * Time.deltaTime).magnitude;
            // The ray is as long as this frame's step, so a hit means the bullet would reach the
            // collider before the next frame. At 60 fps with a unit direction that is 50/60 ≈ 0.83
            // units. 1 << 11 limits the cast to layer 11.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, distance, 1 << 11);
            if (hit.collider)
            {
                if (hit.collider.tag == "Soldier" || hit.collider.tag == "BlueDT")
                {
                    // Damage is credited to the object holding the camera's playerData, and only
                    // if that object is tagged Player.
                    GameObject player = Camera.main.GetComponent<CameraControl>().playerData.gameObject;
                    if (player && player.tag == "Player")
                    {
                        PublicStaticMethods.VitalityDown(player, hit.collider.gameObject);
                    }

                    //这段部分代码似乎只是粗劣的类似入射角等于反射角，产出的效果同预期一般，先用着
                    Vector3 v1 = new Vector3(hit.point.x, hit.point.y, 0);
                    Vector3 p1 = hit.collider.transform.position - v1;
                    // Both angles use Atan2 of the negated components, so they are measured the
                    // same way. Their difference is the turn from the motion to the
                    // hit-point-to-centre line, which for a round collider lies along the surface
                    // normal.
                    float wallAngle = -Mathf.Atan2(-p1.x, -p1.y) * Mathf.Rad2Deg;
                    float moveAngle = -Mathf.Atan2(-direction.x, -direction.y) * Mathf.Rad2Deg;
                    float deltaAngle = wallAngle - moveAngle;
                    // Backing off 0.05 along the incoming direction keeps the next ray from
                    // starting on the surface it just hit.
                    transform.position = v1  - direction * 0.05f;
                    GameObject temp1 = new GameObject();
                    temp1.transform.position = transform.position;
                    // A helper object is rotated around the hit point by twice the angle, and its
                    // offset becomes the new direction. For example, a 30° difference gives a 60°
                    // swing.
                    temp1.transform.RotateAround(hit.point, Vector3.forward, deltaAngle * 2);
                    direction = (temp1.transform.position - new Vector3(hit.point.x, hit.point.y, 0)).normalized;
                    Destroy(temp1);
                    Camera.main.GetComponent<CameraControl>().soundManager.GetComponent<SoundManager>().PlayerDTAttack(6, hit.point);
                    return;
                }
            }
            else
            {
                // The bullet only advances on frames with no hit. A bounce frame ends at the
                // backed-off point instead.
                transform.position += direction * speed * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Does the same reflection on layer 22 against CircleWall, timed with fixedDeltaTime, with no
    /// damage or sound.
    /// </summary>
    void oFixedUpdate()  //镜面反射测试
    {

        if (onStart)
        {
            //直接使用射线检测
            float distance = ((direction * speed) * Time.fixedDeltaTime).magnitude;
            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, distance, (1 << 22));
            if (hit.collider)
            {
                if (hit.collider.tag == "CircleWall")
                {
                    Vector3 v1 = new Vector3(hit.point.x,hit.point.y,0) ; 
                    Vector3 p1 = hit.collider.transform.position-v1 ;
                    float wallAngle = -Mathf.Atan2(-p1.x, -p1.y) * Mathf.Rad2Deg;
                    float moveAngle = -Mathf.Atan2(-direction.x, -direction.y) * Mathf.Rad2Deg;
                    float deltaAngle = wallAngle - moveAngle;
                    transform.position = v1 - direction * 0.05f;
                    GameObject temp1 = new GameObject();
                    temp1.transform.position = transform.position;
                    temp1.transform.RotateAround(hit.point, Vector3.forward, deltaAngle * 2);
                    direction = (temp1.transform.position - new Vector3(hit.point.x, hit.point.y, 0)).normalized;
                    Destroy(temp1);
                }
            }
            else
            {
                transform.position += direction * speed * Time.fixedDeltaTime;
            }
        }
    }

    public void Starter(Vector3 direction)
    {
        this.direction = direction;
        onStart = true;
        // The one-second lifetime holds whatever the bounces. At speed 50 the bullet covers at
        // most about 50 units.
        Destroy(gameObject, 1);
    }
}
