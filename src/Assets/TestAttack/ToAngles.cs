/*
 * Turns this object toward the mouse and, on left click, spawns a TestBullet with the normalized
 * aim direction and plays a firing sound.
 */
using UnityEngine;


public class ToAngles : MonoBehaviour
{
    public GameObject testBullet;
    public SoundManager soundManager;

    // Update is called once per frame
    void Update()
    {
        if (!Input.GetKey(KeyCode.Mouse0))
        {
            Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 10) - transform.position;
            // -Atan2(x, y) in degrees turns local up toward the cursor. A cursor straight to the
            // right gives -90. Aim freezes while the left button is held.
            transform.eulerAngles = new Vector3(0, 0, -Mathf.Atan2(p.x, p.y) * 180 / Mathf.PI);
        }

        if(Input.GetKeyDown(KeyCode.Mouse0))
        {
            Vector3 nowPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 10);
            GameObject bullet = Instantiate(testBullet, transform.position, Quaternion.identity);
            soundManager.PlayerDTAttack(5, transform.position);
            Vector3 p = nowPos - transform.position;
            // Normalizing keeps bullet speed at TestBullet's 50 units per second, however far away
            // the click is.
            bullet.GetComponent<TestBullet>().Starter(p.normalized);
        }




    }
}
