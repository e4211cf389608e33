using UnityEngine;

/// <summary>
/// Runs in edit mode too, so mat gets the colour while editing as well as in play.
/// </summary>
[ExecuteInEditMode]
public class Mat_Color_Anim : MonoBehaviour {
    
	[SerializeField]
	private Material mat;
	[SerializeField]
	private string property;
	[SerializeField]
	private Color color;
	[SerializeField]
	private bool ready = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// StopUpdate lets other code change the colour without it being overwritten every frame.
		if ( !ready ) return;
		
		mat.SetColor( property, color );
	}
	
	public void StopUpdate()
	{
		ready = false;
	}
	
	public void StartUpdate()
	{
		ready = true;
	}
}
