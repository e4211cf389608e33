/*
 * In the editor, copies order and layer_name onto this object's Renderer sorting settings whenever
 * inspector values change; skipped in play mode.
 */
using UnityEngine;

public class Sorter : MonoBehaviour {

	public int order;
	private Renderer rend;
	
	public string layer_name = "Default";
	
	private void OnValidate ()
	{
		if ( rend == null )
		{
			rend = GetComponent<Renderer>();
		}
		if ( Application.isPlaying ) 
		{
			 return;
		}
			
		rend.sortingOrder = order;
		rend.sortingLayerName = layer_name;
	}
}
