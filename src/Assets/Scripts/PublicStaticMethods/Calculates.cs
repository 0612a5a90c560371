using UnityEngine;

public class Calculates{
    public static float VitalityDown(GameObject player, GameObject target)
    {
        Data playerDate = player.GetComponent<Data>();
        Data targetDate = target.GetComponent<Data>();
        float orivitality = targetDate.abilitys.dynamic_vitality;
        targetDate.abilitys.dynamic_vitality -= playerDate.abilitys.dynamic_attack_power;
        float curvitality = targetDate.abilitys.dynamic_vitality;
        target.gameObject.transform.Find("HPLine").GetComponent<LIfeBarControl>().UpdateDisplay();
        return orivitality - curvitality;
    }
}
