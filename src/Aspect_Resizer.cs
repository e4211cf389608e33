using UnityEngine;

public class Aspect_Resizer : MonoBehaviour {

	float _aspect;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
