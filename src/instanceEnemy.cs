/*
 * Enemy spawner and tracker that instantiates rows of enemies, keeps every living enemy in
 * listEnemy, and runs the wave logic when one is removed. Triggers set countSpawn; then, each time
 * exactly one enemy remains, a seven-enemy refill spawns until countSpawn runs out, and clearing
 * the last enemy resumes the camera and shows GoGo.
 */
using UnityEngine;
using System.Collections.Generic;

public class instanceEnemy : MonoBehaviour {


    public GameObject enemy1;
    public GameObject enemy2;
    public GameObject boss;
    public GameObject boss2;
    public GameObject player;

    public GameObject GoGo;

    public List<GameObject> listEnemy;

    public int countSpawn;

    private static instanceEnemy instance = null;
    public static instanceEnemy Instance
    {
        get
        {
            if(instance == null)
            {
                GameObject temp = new GameObject("Single");
                instance = temp.AddComponent<instanceEnemy>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // The first instance is kept, but listEnemy is reset on every Awake.
        if (instance == null)
        {
            instance = this;
        }
        listEnemy = new List<GameObject>();
    }
    // Use this for initialization
    void Start () {
        countSpawn = 2;
        SpawnEnemy(RandomEnemy(), 5, Camera.main.transform.position);
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Q))
        {
            SpawnEnemy(enemy1, 5, player.transform.position);
        }
    }
    
    public void SpawnEnemy(GameObject obj, int num, Vector3 startPoint)
    {
        for (int i = 0; i < num; i++)
        {
            // Copies sit in a row 1 unit apart at z 0, e.g. x 10 with num 3 gives 10, 11 and 12.
            GameObject g = (GameObject)Instantiate(obj, new Vector3(startPoint.x + i, startPoint.y, 0), Quaternion.identity);
            g.GetComponent<TakeDameEnemy>().player = player;
            Attach(g);
        }
    }
    

    public void Attach(GameObject g)
    {
        if (!listEnemy.Contains(g))
        {
            listEnemy.Add(g);
        }
    }

    public void Dettach(GameObject g)
    {
        if(listEnemy.Contains(g))
        {
            listEnemy.Remove(g);
        }
        // Example with countSpawn 2: two refills occur, each at one survivor, then the last death
        // with countSpawn 0 resumes the camera.
        if ((listEnemy.Count == 1) && (countSpawn > 0))
        {
            
            SpawnEnemy(RandomEnemy(), 7, new Vector2(Camera.main.transform.position.x - 3, Camera.main.transform.position.y));
            countSpawn--;
        }
        else if((listEnemy.Count <= 0) && (countSpawn <= 0))
        { 
                Debug.Log("Di tiep");
            CameraMove.stop = false;
            GoGo.SetActive(true);
        }
    }

    public GameObject RandomEnemy()
    {
        // Integer Range excludes 2, so enemy1 and enemy2 are equally likely.
        int t = Random.Range(0, 2);
        if(t == 0)
        {
            return enemy1;
        }
        else if(t == 1)
        {
            return enemy2;
        }
        return enemy1;
    }

    public void SpawnMap1()
    {

    }

}
