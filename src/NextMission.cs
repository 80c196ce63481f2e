/*
 * When the player enters, stops the camera and spawns slBoss bosses plus slEnemy random enemies at
 * this spot.
 */
using UnityEngine;

public class NextMission : MonoBehaviour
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
            // Sets two refill waves, which instanceEnemy.Dettach spends before it resumes the
            // camera.
            instanceEnemy.Instance.countSpawn = 2;
            GoGo.SetActive(false);
            Destroy(gameObject);
        }
    }

   
}
