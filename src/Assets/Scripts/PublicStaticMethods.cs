/*
 * Stateless helpers shared by the unit scripts: straight movement toward a point, two damage
 * routines and two ways to rotate toward a point. VitalityDown is the basic-attack path with
 * armour, critical hits, life steal and kill rewards; VitalityDown2 applies the same armour and
 * kill rules to a given skill power without crits or life steal. Both write vitality into Data,
 * refresh the target's HPLine bar and, for the ID 0 unit, the HUD through CentralServer, and
 * return the damage rounded down.
 */
using UnityEngine;

//静态只能脚本，将内部程序改为public static而不是public
public class PublicStaticMethods
{
    /// <summary>
    /// Returns true on the frame the target is reached. The step is speed × deltaTime along the
    /// unit direction; if that would reach or pass the target, the unit is placed exactly on it.
    /// Positions are compared as localPosition.
    /// </summary>
    public static bool ToMove(GameObject player, Vector3 target, float speed)
    {
        Vector3 _direction = target - player.transform.localPosition;
        float _tagetDistance = _direction.magnitude; //剩余距离
        if ((_direction.normalized * speed * Time.deltaTime).magnitude >= _tagetDistance) //修正逻辑
        {
            player.transform.localPosition = target;
            return true;
        }
        else //正常移动
        {
            player.transform.localPosition += _direction.normalized * speed * Time.deltaTime;
            return false;
        }
    }

    public static float VitalityDown(GameObject player, GameObject target, bool crit = false)
    {
        Data _player = player.GetComponent<Data>();
        Data _target = target.GetComponent<Data>();
        UIManager _ui = Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>()
            .playerUIBar.GetComponent<UIManager>();
        float _damage = 0;
        float _targetArmor = _target.armors;
        float _armorThrough = 0;
        if (_targetArmor > 0)
        {
            // Armour reduction: armour 100 with armorsthrough 0.2 gives (100 − 20) / 200 = 0.4, so
            // 60% of attack power lands. Zero or negative armour skips the formula and deals full
            // attack power.
            _armorThrough = (_targetArmor - _targetArmor * _player.armorsthrough) / (_targetArmor + 100); //穿甲
            _damage = _player.abilitys.dynamic_attack_power - _player.abilitys.dynamic_attack_power *
                _armorThrough; //计算受到的伤害值
        }
        else
        {
            _damage = _player.abilitys.dynamic_attack_power;
        }

        if (crit)
        {
            // A crit multiplies by 2 + 2 × critEx, e.g. critEx 0.5 gives triple damage.
            _damage *= 2 + 2 * _player.critEx;
        }

        // A target already at zero or below takes no damage and grants nothing, but its bar is
        // still refreshed and the computed damage still returned.
        if (_target.abilitys.dynamic_vitality > 0)
        {
            float _healthChange = _target.abilitys.dynamic_vitality - _damage;
            // Life steal uses only the damage actually absorbed: 80 damage against 50 remaining
            // vitality counts as 50, so a life steal of 10 heals 5.
            if (_healthChange >= 0) //击杀判断，计算吸血量
            {
                _healthChange = _damage; //吸血由伤害值计算
            }
            else
            {
                _healthChange = _target.abilitys.dynamic_vitality; //吸血由剩余值计算
            }

            // Only attackers tagged Player heal; the heal is capped at max_vitality and shown on
            // the attacker's bar and the HUD before the target is hit.
            if (_player.tag == "Player") //吸血仅在该段工作
            {
                _player.abilitys.dynamic_vitality += _player.abilitys.dynamic_life_steal / 100f * _healthChange;
                if (_player.abilitys.dynamic_vitality > _player.abilitys.max_vitality)
                {
                    _player.abilitys.dynamic_vitality = _player.abilitys.max_vitality; //吸血最大值检测
                }

                player.gameObject.transform.Find("HPLine").GetComponent<LIfeBarControl>()
                    .UpdateDisplay(); //每次血量变化对血条都要更新
                _ui.UpdatePlayerHP(_player); //UI mvp更新，后面用的也是这个
            }

            _target.abilitys.dynamic_vitality -= _damage; //总伤害值计算
            if (_target.abilitys.dynamic_vitality <= 0) //击杀判定
            {
                // On a kill the attacker gains the target's price in gold; Player kills raise
                // killcount and Soldier kills knifecount, and for ID 0 the HUD gold is updated and
                // the kill sound plays.
                Data _killer = player.GetComponent<Data>();
                _killer.gold += target.GetComponent<Data>().price;
                if (target.tag == "Player")
                {
                    _killer.killcount++;
                }
                else if (target.tag == "Soldier")
                {
                    _killer.knifecount++;
                }

                if (_killer.ID == 0)
                {
                    _ui.UpdateGoldAndKDA(_killer.gold);
                    Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(4); //Kill击杀
                }

                // Clamps to zero so the bar width becomes zero, which LIfeBarControl reads as
                // death.
                _target.abilitys.dynamic_vitality = 0;
            }
        }

        target.gameObject.transform.Find("HPLine").GetComponent<LIfeBarControl>()
            .UpdateDisplay(); //每次血量变化对血条都要更新
        if (_target.ID == 0) //被击对象是玩家操控角色
        {
            _ui.UpdatePlayerHP(_target); //UI mvp更新，后面用的也是这个
        }

        // Only the returned figure is floored; vitality was reduced by the unrounded value.
        _damage = Mathf.FloorToInt(_damage); //向下取整并输出
        return _damage;
    }

    public static float VitalityDown2(GameObject player, GameObject target, float skillpower)
    {
        Data _player = player.GetComponent<Data>();
        Data _target = target.GetComponent<Data>();
        UIManager _ui = Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>()
            .playerUIBar.GetComponent<UIManager>();
        float _damage = 0;
        float _targetArmor = _target.armors;
        float _armorThrough = 0;
        if (_targetArmor > 0)
        {
            _armorThrough = (_targetArmor - _targetArmor * _player.armorsthrough) / (_targetArmor + 100); //穿甲
            // Skill power goes through the same armour formula as basic attacks.
            _damage = skillpower - skillpower * _armorThrough; //计算受到的伤害值
        }
        else
        {
            _damage = skillpower;
        }

        if (_target.abilitys.dynamic_vitality > 0)
        {
            _target.abilitys.dynamic_vitality -= _damage;
            if (_target.abilitys.dynamic_vitality <= 0) //击杀判定
            {
                Data _killer = player.GetComponent<Data>();
                _killer.gold += target.GetComponent<Data>().price;
                if (target.tag == "Player")
                {
                    _killer.killcount++;
                }
                else if (target.tag == "Soldier")
                {
                    _killer.knifecount++;
                }

                if (_killer.ID == 0)
                {
                    _ui.UpdateGoldAndKDA(_killer.gold);
                    Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(4); //Kill击杀
                }

                _target.abilitys.dynamic_vitality = 0;
            }
        }

        target.gameObject.transform.Find("HPLine").GetComponent<LIfeBarControl>()
            .UpdateDisplay(); //每次血量变化对血条都要更新
        if (_target.ID == 0) //被击对象是玩家操控角色
        {
            _ui.UpdatePlayerHP(_target); //UI mvp更新，后面用的也是这个
        }

        _damage = Mathf.FloorToInt(_damage); //向下取整并输出
        return _damage;
    }

    //转向特定的位置，布尔值为角度到位判定值，配合协程可以做动画，static防止特殊情况bug
    public static bool TurnTo(GameObject who, Vector3 target, float angel = 0, bool between = false)
    {
        // With between set, the gradual TurnTo2 runs first and false is returned until it is
        // within 0.5°, so a coroutine can poll until the turn is done; only then is the exact
        // angle set below.
        if (between)
        {
            if (!TurnTo2(who, target)) //角度运转为渐变跳转则需要用到这个布尔判断，协程可以完成指定任务
            {
                return false;
            }
        }

        Vector3 direction = target - who.transform.position; //正常静态转向
        // Skips directions with no x or y component; without the -360 offset of the local copies
        // the result is the same orientation.
        if (direction != new Vector3(0, 0, -10) && direction != new Vector3(0, 0, 0))
        {
            who.transform.localEulerAngles = new Vector3(0f, 0f,
                angel - Mathf.Atan2(direction.x, direction.y) *
                180 / Mathf.PI);
        }

        return true;
    }

    //转向特定的位置，物体转向逻辑，可以有选择的逻辑添加，增加接口根据需求（目前启用渐变到位逻辑）。其余操控逻辑在子代码里
    //还做了相对值应用，相对旋转Z轴值是输入值，可以配合TurnTo实现
    public static bool TurnTo2(GameObject who, Vector3 target, float angle = 0)
    {
        // The heading is taken from the parent's position, while the angle compared with it is
        // this object's own world z rotation.
        Vector3 direction = (target - who.transform.parent.position).normalized; //计算角度向量
        float radius = -Mathf.Atan2(direction.x, direction.y) * 180 / Mathf.PI; //弧度转角度计算转向
        float parentRotationZ = who.transform.eulerAngles.z; //获取父物体Z轴旋转
        float combineAngle = radius - parentRotationZ; //判定差值

        // eulerAngles.z is reported in 0–360 while the heading lies in −180–180; one +360 wrap
        // handles differences below −180, e.g. heading −170 and current 350 give −520, then −160.
        if (combineAngle < -180)
        {
            combineAngle += 360;
        }

        // Within 0.5° the rotation snaps exactly and true is returned.
        if (Mathf.Abs(combineAngle) <= 0.5f)
        {
            who.transform.eulerAngles = new Vector3(0, 0, radius); //转向值达到
            return true;
        }
        else
        {
            // Turns by combineAngle × 10 × deltaTime, about one sixth of the remaining gap per
            // frame at 60 fps, so the turn eases out.
            who.transform.Rotate(0, 0, combineAngle * 0.2f * Time.deltaTime * 50);
            return false;
        }
    }
}
