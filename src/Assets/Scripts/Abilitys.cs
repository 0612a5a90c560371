/*
 * Serializable stat block that pairs maximum or initial values with current ("dynamic") ones.
 * SetInitialAbilitysValue stores the caps and refills current vitality, attack power and power
 * pool from them.
 */
using UnityEngine;

[System.Serializable]
public class Abilitys
{
    /// <summary>
    /// Both vitality fields start at 1000000 until SetInitialAbilitysValue overwrites them.
    /// </summary>
    public float max_vitality = 1000000;
    public float dynamic_vitality = 1000000; //初始生命值
    public float max_attack_rate; // 最大攻击速度
    public float dynamic_attack_rate; // 动态攻击速度
    public float max_movement_speed; // 最大移动速度
    public float dynamic_movement_speed; // 动态移动速度
    public float initial_attack_distance; // 初始攻击距离
    public float dynamic_attack_distance; // 动态攻击距离
    public float initial_attack_power; //物理攻击强度
    public float dynamic_attack_power; //动态物理攻击强度
    public float max_cooling_time_reduced_rate; // 最大冷却时间缩短比率
    public float dymanic_cooling_time_reduced_rate; // 动态冷却时间缩短比率
    public float max_power_pool; //最大能量池
    public float dynamic_power_pool; //动态能量池
    public float dynamic_life_steal; //动态生命偷取

    public void SetInitialAbilitysValue(float vitality, float attack_rate, float movement_speed, float attack_distance, float attack_power,
        float cooling_time_reduced_rate, float power)
    {
        max_vitality = vitality;
        max_attack_rate = attack_rate;
        
        max_movement_speed = movement_speed;
        initial_attack_distance = attack_distance;
        initial_attack_power = attack_power;
        max_cooling_time_reduced_rate = cooling_time_reduced_rate;
        max_power_pool = power;

        // Only these three current values are reset. Dynamic attack rate, movement speed, attack
        // distance, cooling rate and life steal keep what they held, so a second call refills
        // health, power and attack but nothing else.
        dynamic_vitality = max_vitality;
        dynamic_attack_power = initial_attack_power;
        dynamic_power_pool = max_power_pool;
    }
}
