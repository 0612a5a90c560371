/*
 * Spawns skill effect prefabs for a caster. Hydra creates a radiation area at the player's
 * position and passes the player as its owner. LifeBack creates the life restore prefab at the
 * origin and hands it the player, the three timing values, the UI bar parent and the canvas.
 */
using UnityEngine;

public class SkillLibrary : MonoBehaviour
{
    public GameObject baseCircle;
    public GameObject baseBox;

    public GameObject radiaskills;

    public GameObject lifeBack;
    public GameObject magicBack;

    public GameObject uibars;
    public GameObject canvas;


    public void CreateSkill()
    {
        
    }

    public void Hydra(GameObject player)
    {
        GameObject gameObject = Instantiate(radiaskills, player.transform.position, Quaternion.identity);
        gameObject.GetComponent<SkillRadiationCll>().SetMaster(player);
    }


    public void LifeBack(GameObject player,float times,float settime,float setvalue)
    {
        GameObject gameObject = Instantiate(lifeBack, Vector3.zero, Quaternion.identity);
       
        gameObject.GetComponent<IncreaseVitality>().Starter(player, times, settime, setvalue, uibars.transform,canvas);
    }

    public void MagicBack(GameObject player)
    {

    }
}
