using UnityEngine;
using System.Collections;

public class AllayManager : MonoBehaviour {

    private GameObject[] allys;
    public Transform StartPos;
    public GameObject hChild;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// After 1.3 s, moves every object in allys to StartPos.
    /// </summary>
    IEnumerator death()
    {
        yield return new WaitForSeconds(1.3f);
        foreach (GameObject ally in allys)
        {
            ally.transform.position = StartPos.position;
        }
    }
}
