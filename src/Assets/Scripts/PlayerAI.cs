/*
 * Computer control for a unit whose Data.onAI is set: another script supplies a target through
 * SetTargetPlayer, and each frame the Direction child is turned toward it. The AttackDistance
 * child's PlayerRadar list is then searched for an entry with the target's ID; if found, the unit
 * is marked as attacking and, while attackBeforeTime is at or below zero, the sword swing plays
 * and damage is dealt through PublicStaticMethods.VitalityDown. Otherwise the attacking flags are
 * cleared and the unit walks toward the target.
 */
using UnityEngine;

public class PlayerAI : MonoBehaviour
{
    private GameObject targetPlayer; //AI目标
    Vector3 toPoint; //AI运动点
    public GameObject hitobj; //AIhit
    /// <summary>
    /// Local copy of Data.attacking so entering range writes the shared flag once instead of every
    /// frame.
    /// </summary>
    private bool attacking;
    public GameObject anima;
    public bool playAnima;

    // Start is called before the first frame update
    void Start()
    {
        attacking = false;
        toPoint = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.GetComponent<Data>().onAI) //AI实现
        {
            // Without a target the unit stays idle; this script only gets a target from
            // SetTargetPlayer.
            if (targetPlayer)
            {
                TurnTo(transform.Find("Direction").gameObject, targetPlayer.transform.position, 0); //AI转头
                if (transform.Find("AttackDistance").GetComponent<PlayerRadar>().target.Count != 0) //目标列表不为空
                {
                    bool _isTarget = false;
                    // Matches by Data.ID rather than object reference, so any radar entry carrying
                    // the target's ID counts as in range.
                    for (int i = 0; i < transform.Find("AttackDistance").GetComponent<PlayerRadar>().target.Count; i++)
                    {
                        if (transform.Find("AttackDistance").GetComponent<PlayerRadar>().target[i].GetComponent<Data>()
                                .ID ==
                            targetPlayer.GetComponent<Data>().ID)
                        {
                            _isTarget = true;
                            break;
                        }
                    }

                    if (_isTarget) //列表不为空且列表有目标
                    {
                        if (!attacking)
                        {
                            gameObject.GetComponent<Data>().attacking = true;
                            attacking = true;
                        }

                        // attackBeforeTime is only read here; a hit is dealt on each frame that it
                        // stays at or below zero.
                        if (gameObject.GetComponent<Data>().attackBeforeTime <= 0) //攻击冷却
                        {
                            transform.Find("Direction").Find("DirectionAngleArrow").gameObject
                                .GetComponent<SwordAnimation>()
                                .Starts(false); //Hit
                            // VitalityDown applies armour, kills and gold itself and returns the
                            // floored damage, shown here as orange floating text on the target.
                            float _vitality = PublicStaticMethods.VitalityDown(gameObject, targetPlayer, false); //计算去血量并扣血
                            Camera.main.GetComponent<CameraControl>().showtext.GetComponent<TextControl>().CreateText(
                                targetPlayer.gameObject, _vitality.ToString(),
                                new Color(1f, 0.7f, 0, 1), 1.5f, false);
                            // Keeps vitality at zero or above so UpdateDisplay draws a zero-width
                            // bar, which LIfeBarControl treats as death.
                            if (targetPlayer.GetComponent<Data>().abilitys.dynamic_vitality < 0)
                            {
                                targetPlayer.GetComponent<Data>().abilitys.dynamic_vitality = 0;
                            }

                            targetPlayer.gameObject.transform.Find("HPLine").GetComponent<LIfeBarControl>()
                                .UpdateDisplay();
                        }

                        // Resets toPoint to the current position while fighting.
                        toPoint = this.transform.position; //目标点清除
                        TurnTo(transform.Find("Direction").gameObject, targetPlayer.transform.position, 0);
                    }
                    else
                    {
                        // Chases only while the DirectionAngleArrow's y scale is exactly 1; any
                        // other scale holds the unit in place this frame.
                        if (transform.Find("Direction").Find("DirectionAngleArrow").gameObject.transform.localScale.y ==
                            1)
                        {
                            // Chase speed is 2 + 3 × dynamic_movement_speed per second; a speed
                            // stat of 1 gives 5.
                            float _speed = 2 + 3 * gameObject.GetComponent<Data>().abilitys.dynamic_movement_speed;
                            PublicStaticMethods.ToMove(gameObject, targetPlayer.transform.position, _speed);
                        }

                        gameObject.GetComponent<Data>().attacking = false; //动画transfrom同步
                        attacking = false;
                    }
                }
                else
                {
                    if (transform.Find("Direction").Find("DirectionAngleArrow").gameObject.transform.localScale.y ==
                        1)
                    {
                        float _speed = 2 + 3 * gameObject.GetComponent<Data>().abilitys.dynamic_movement_speed;
                        PublicStaticMethods.ToMove(gameObject, targetPlayer.transform.position, _speed);
                    }

                    gameObject.GetComponent<Data>().attacking = false; //动画transfrom同步
                    attacking = false;
                }
            }
        }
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
        // Unlike the shared helper a zero vector is not excluded; Atan2(0, 0) is 0, so it yields z
        // = -360 + angel.
        if (direction != new Vector3(0, 0, -10))
        {
            who.transform.localEulerAngles = new Vector3(0f, 0f,
                -360 + angel - Mathf.Atan2(direction.x, direction.y) *
                180 / Mathf.PI);
        }
    }

    /// <summary>
    /// //从其余对象中传入单位参数
    /// </summary>
    /// <param name="player">传入值</param>
    public void SetTargetPlayer(GameObject player)
    {
        targetPlayer = player;
    }
}
