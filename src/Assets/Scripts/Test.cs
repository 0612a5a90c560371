/*
 * Builds a test scene from code when Awake runs: a holder object that is switched off, a camera
 * placed at z -10, and named objects at fixed x and y, most of them made by Game.Picture and each
 * given a script component right after. Objects created under the holder stay inactive and serve
 * as templates. The Pathfinding object gets its two child nodes and its hitPoint before the three
 * obstacles are placed around it.
 */
using UnityEngine;

/// <summary>
/// 测试场景：TestAttack 和实验脚本（不属于对战）
/// </summary>
public class Test : MonoBehaviour
{
    void Awake()
    {
        Transform prefabs = new GameObject("Prefabs").transform;
        // Switched off before anything is put under it, so every object placed below it is
        // inactive in the hierarchy, and Awake of components added there waits until a copy is
        // active.
        prefabs.gameObject.SetActive(false);

        GameObject cameraObject = new GameObject("MainCamera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>().orthographicSize = 5;

        Game.Picture("TestPlayerControl", null, 0, 0).AddComponent<TestPlayerControl>();
        Game.Picture("BypassObstacleTest", null, -2, -2).AddComponent<BypassObstacleTest>();

        // 寻路：左右两条射线，障碍物在 20 层
        GameObject finder = Game.Picture("Pathfinding", null, 0, 0);
        Pathfinding pathfinding = finder.AddComponent<Pathfinding>();
        pathfinding.rayPointL = Game.Node("rayPointL", finder.transform, -0.3f, 0);
        pathfinding.rayPointR = Game.Node("rayPointR", finder.transform, 0.3f, 0);
        // HitPoint is made under the inactive holder, so it stays inactive itself and only the
        // reference to it is handed to the Pathfinding component.
        pathfinding.hitPoint = Game.Picture("HitPoint", prefabs, 0, 0);
        Obstacle("ObstacleLeft", -0.7f, 3, 0.5f);
        Obstacle("ObstacleRight", 3, -0.7f, 0.5f);
        Obstacle("ObstacleWide", -3, 0, 1);

        // 圆的预制体是它自己
        GameObject circle = Game.Picture("Circle", prefabs, 0, 0);
        Game.Circle(circle, 0.4f, true);
        Collider2Ds chain = circle.AddComponent<Collider2Ds>();
        chain.circle = circle;
        chain.v3 = new Vector3(1, 0, 0);
        chain.counds = 5;
        // Instantiate makes a copy with no parent at (-6, 6), and that copy is active; the
        // original stays under the inactive holder.
        Object.Instantiate(circle, new Vector3(-6, 6, 0), Quaternion.identity);

        new GameObject("Learning").AddComponent<Learning>();
        GameObject wave = Game.Picture("Wave", null, 4, -3);
        wave.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        wave.AddComponent<Wave>();
        Game.Picture("FlawData", null, -4, -3).AddComponent<FlawData>();
        Game.Picture("AnimationEvent", null, 6, -3).AddComponent<AnimationEvent>();
        Game.Picture("BHA", null, 6, 3).AddComponent<BHAScript>();
    }

    void Obstacle(string name, float x, float y, float radius)
    {
        GameObject obstacle = Game.Picture(name, null, x, y);
        Game.Circle(obstacle, radius, false);
        obstacle.AddComponent<SkillBaseControl>();
    }
}
