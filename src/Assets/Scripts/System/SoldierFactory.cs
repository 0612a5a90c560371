/*
 * Spawns soldier waves for both sides through the central server. After a 10-second start delay,
 * each wave creates one blue and one red soldier every 1.5 seconds until six pairs exist, then
 * waits 35 seconds before the next wave. Each soldier takes the server's current createID, which
 * is then incremented.
 */
using UnityEngine;

public class SoldierFactory : MonoBehaviour
{
   
    private float startAddSpaceTimer = 0;
    private float firstCreateSoldierTimer = 0;
    private float createSoldierTeamTimer = 0;
    private float createSoldierBetweenTimer = 0;
    private int soldierTeamCount = 0;
    private float setFirstCreateSoldierTime = 10.0f;
    private float setCreateSoldierTeamTime = 35.0f;
    private float setCreateSoldierBetweenTime = 1.5f;
    private int setSoldierTeamNumber = 6;

    public Transform blueSoldierPoint;
    public Transform RedSoldierPoint;

    public CentralServer centralServer;
    // Start is called before the first frame update
    void Start()
    {
        startAddSpaceTimer = Time.time;
        firstCreateSoldierTimer = Time.time;
        // Backdating by a full wave interval lets the first wave begin as soon as the start delay
        // ends.
        createSoldierTeamTimer = Time.time - setCreateSoldierTeamTime;
        // This pushes the first pair to no earlier than start plus 3 seconds, which the 10-second
        // delay already covers.
        createSoldierBetweenTimer = Time.time + setCreateSoldierBetweenTime;
    }

    // Update is called once per frame
    void Update()
    {
        //soldierTeamCount Counts the number of squads created after the production of squads has begun,Just consider it a queue

        if (Time.time - firstCreateSoldierTimer >= setFirstCreateSoldierTime)
        {
            if(Time.time - createSoldierTeamTimer >= setCreateSoldierTeamTime)
            {
                    if (soldierTeamCount < setSoldierTeamNumber)
                    {
                        // Example with the default values: pairs near 10, 11.5, 13, 14.5, 16 and
                        // 17.5 seconds, then the next wave near 52.5.
                        if (Time.time - createSoldierBetweenTimer >= setCreateSoldierBetweenTime)
                        {
                            soldierTeamCount += 1;
                            CreateSoldier(true);
                            CreateSoldier(false);
                            createSoldierBetweenTimer = Time.time;
                            
                        }
                    }
                //If the number of production squads reaches 6
                else
                {
                    // The wave interval counts from this reset, just after the sixth pair, not
                    // from the wave's first pair.
                    soldierTeamCount = 0;
                    createSoldierTeamTimer = Time.time;
                }

                
            }
            
        }

        

    }

    private void CreateSoldier(bool banner)
    {
        if (banner)
        {
            centralServer.CreateSoldier(centralServer.soldierBlue, "Soldier", "Blue", centralServer.createID, blueSoldierPoint.position);
            centralServer.createID += 1;
        }
        else
        {

            centralServer.CreateSoldier(centralServer.soldierRed, "Soldier", "Red", centralServer.createID, RedSoldierPoint.position);
            centralServer.createID += 1;
        }
    }
}
