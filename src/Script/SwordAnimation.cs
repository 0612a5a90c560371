/*
 * Animates a sword swing around its parent pivot; the owning unit's Data sits two levels up.
 * Starts stretches the blade, picks a direction and a speed, and sets starter. Update then shrinks
 * the blade each frame while sweeping it around. When the blade is back to unit length, Update
 * restores the owner's movement flags and hides it through OnHide. OnShow makes the blade visible
 * at a given size.
 */
using UnityEngine;
using System;

/// <summary>
/// 劍刃動畫
/// </summary>
public class SwordAnimation : MonoBehaviour
{
    /// <summary>
    /// 移動速度
    /// </summary>
    [HideInInspector] public float speeds = 20;
    private bool runRotation;
    private float getAngel;
    private Vector2 intinalPos;
    private float randoms;
    private float an;
    private CentralServer centralServer;

    public GameObject effect;
    private float effectTimer;
    private float setEffectTime = 0.2f;     // 攻擊流星特效顯示時間
    private bool starter;
    void Start()
    {
        intinalPos = new Vector2(transform.localPosition.x, transform.localPosition.y);
        centralServer = Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>();
        effect.GetComponent<TrailRenderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!starter)
        {
            return;
        }
        else
        {
            effectTimer -= Time.deltaTime;
            if (effectTimer <= 0)
            {
                effect.GetComponent<TrailRenderer>().enabled = false;
            }
            if (transform.localScale.y > 1)
            {
                // Rotation runs only for non-crit swings, where randoms is ±180 rather than 0, and
                // stops once the accumulated angle an reaches 360.
                if (System.Math.Abs(randoms) > 0 && Mathf.Abs(an) < 360)
                {
                    // 360-旋轉度數
                    float angelOut = (360 - Mathf.Abs(an)) * speeds * 0.5f * ((randoms / Mathf.Abs(randoms)) * Time.deltaTime * 50);
                    transform.RotateAround(transform.parent.transform.position, Vector3.back, -angelOut);
                    an += -angelOut;
                }
                // The shrink is also scaled by speeds. At 0.3 and deltaTime 0.02 the blade loses
                // 0.3 per frame, going from 6 to about 1 in 17 frames.
                transform.localScale -= new Vector3(0f, speeds * Time.deltaTime * 50, 0f);
                // Once the length is below 1 or within 0.01 above it, the blade is reset and
                // movement control goes back to the owner.
                if (transform.localScale.y < 1 || transform.localScale.y - 1 <= 0.01f)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                    GetComponent<SpriteRenderer>().color = Color.white;
                    transform.parent.parent.GetComponent<Data>().movementContorl = true;
                    transform.parent.parent.GetComponent<Data>().movementStop = false;
                    OnHide();
                    // OFF RUN
                    starter = false;
                    effect.GetComponent<TrailRenderer>().enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// 啟動武器動畫
    /// </summary>
    public void Starts(bool crit = false)
    {
        int retote = 0;
        if (!crit)
        {
            // 開啟運行
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                retote = -180;
            }
            else
            {
                retote = 180;
            }
            transform.localScale = new Vector3(1, 6, 1);


            // The trail is shown only for the owner with ID 0 while the CentralServer eSkill flag
            // is set. Update hides it again after setEffectTime.
            if (transform.parent.parent.GetComponent<Data>().ID == 0 && Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().eSkill)
            {
                effect.GetComponent<TrailRenderer>().enabled = true;
                effectTimer = setEffectTime;
            }
        }
        else
        {
            retote = 0;
            transform.localScale = new Vector3(1, 5.5f, 1);
        }

        // 全域攻速介於0.15s與0.5s之間時調整運動度數
        float speedAppend = transform.parent.parent.GetComponent<Data>().setAttackTime;
        // Attack times from 0.15 to 0.5 map to speeds of 0.8 minus that time; for example, 0.3
        // gives 0.5. Any other time uses 0.3.
        if (speedAppend >= 0.15f && speedAppend <= 0.5f)
        {
            speeds = 0.8f - speedAppend;
        }
        else
        {
            speeds = 0.3f;
        }
        GetComponent<SpriteRenderer>().color = Color.white;
        // Random.Range with int bounds returns 0 to 3 here.
        Camera.main.GetComponent<CameraControl>().soundManager.PlaySound(UnityEngine.Random.Range(0, 4), 1, this.transform.position);
        // 90 × ±180 is ±16200 degrees, which is 45 whole turns. The RotateAround below then starts
        // the blade half a turn around the pivot.
        transform.parent.eulerAngles += new Vector3(0, 0, 90 * retote);
        transform.RotateAround(transform.parent.transform.position, Vector3.back, retote);
        randoms = retote;
        an = 0f;
        starter = true;
    }
    /// <summary>
    /// 設定顯示
    /// </summary>
    /// <param name="length"></param>
    /// <param name="width"></param>
    public void OnShow(float length, float width)
    {
        GetComponent<SpriteRenderer>().color = Color.white;
        transform.localScale = new Vector3(width, length, 1);
    }
    /// <summary>
    /// 設定外觀無法顯示
    /// </summary>
    private void OnHide()
    {
        // Resets the blade's local pose and makes it fully transparent.
        transform.localEulerAngles = new Vector3(0, 0, 0);
        transform.localPosition = new Vector3(0, 0.49f, 0);
        GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
    }

}
