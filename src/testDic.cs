using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Does all its work in Start; Update is empty.
/// </summary>
public class testDic : MonoBehaviour {
    Dictionary<int, string> dir = new Dictionary<int, string>();
	// Use this for initialization
	void Start () {
        dir.Add(100, "nam dinh");
        dir[100] = "truc ninh";
        dir.Add(200, "ha noi");

        Debug.Log(dir[100]);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
