using UnityEngine;

/// <summary>
/// 開關
/// </summary>
public class Switchs
{
    /// <summary>
    /// 碰撞偵測
    /// </summary>
    public bool switchCollision = false;
    /// <summary>
    /// 攻擊目標自動追蹤
    /// </summary>
    public bool switchTarget = false;
    /// <summary>
    /// 移動速度
    /// </summary>
    public bool switchMovementSpeed = false;
    /// <summary>
    /// 移動鎖定
    /// </summary>
    public bool switchLockPosition = false;
    /// <summary>
    /// 操作狀態
    /// </summary>
    public bool switchControl = false;
    /// <summary>
    /// 技能釋放狀態
    /// </summary>
    public bool switchSkill = false;
    /// <summary>
    /// 凍傷狀態
    /// </summary>
    public bool switchKroken = false;
}
