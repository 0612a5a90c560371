/*
 * Applies one hit: the attacker's dynamic_attack_power is subtracted from the target's
 * dynamic_vitality, the target's HPLine child bar is refreshed, and the amount removed is
 * returned.
 */
using UnityEngine;

public class Calculates{
    public static float VitalityDown(GameObject player, GameObject target)
    {
        Data playerData = player.GetComponent<Data>();
        Data targetData = target.GetComponent<Data>();
        float orivitality = targetData.abilitys.dynamic_vitality;
        // No clamping happens, so a vitality of 10 hit by a power of 30 becomes -20 and 30 is
        // returned.
        targetData.abilitys.dynamic_vitality -= playerData.abilitys.dynamic_attack_power;
        float curvitality = targetData.abilitys.dynamic_vitality;
        target.gameObject.transform.Find("HPLine").GetComponent<LIfeBarControl>().UpdateDisplay();
        return orivitality - curvitality;
    }
}
