using UnityEngine;

/// <summary>
/// Keeps the main camera on the player's x while no fight holds it.
/// </summary>
public class CameraMove : MonoBehaviour
{
    // The level opens with a fight, so the camera wakes stopped; instanceEnemy.Dettach releases it.
    public static bool stop;
    Transform player;

    void Awake()
    {
        stop = true;
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        if (!stop)
        {
            transform.position = new Vector3(player.position.x, transform.position.y, transform.position.z);
        }
    }
}
