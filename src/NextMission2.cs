/*
 * Same encounter trigger as NextMission, but it sets three refill waves, so the fight lasts one
 * extra wave of seven.
 */
using UnityEngine;

public class NextMission2 : MonoBehaviour
{
    public int slBoss;
    public int slEnemy;
    public GameObject GoGo;

    void OnTriggerEnter2D(Collider2D coli)
    {
        if (coli.CompareTag("Player"))
        {
            CameraMove.stop = true;
            instanceEnemy.Instance.SpawnEnemy(instanceEnemy.Instance.boss, slBoss, transform.position);
            instanceEnemy.Instance.SpawnEnemy(instanceEnemy.Instance.RandomEnemy(), slEnemy, transform.position);
            instanceEnemy.Instance.countSpawn = 3;
            GoGo.SetActive(false);
            // Destroyed after firing, so entering the zone again spawns nothing more.
            Destroy(gameObject);
        }
    }
}
