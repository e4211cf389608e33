/*
 * Select sets this object's x and y scale to the configured values and keeps z. DeSelect restores
 * the scale captured in Start, so Start must run before either call.
 */
using UnityEngine;
using DG.Tweening;

public class mesh_scale : MonoBehaviour 
{
    Transform tr;
    Vector3 init_scale; 
    [SerializeField]
    Vector2 scale = Vector2.one;
	// Use this for initialization
	void Start () 
    {
        tr = transform;
        init_scale = tr.localScale;
	}
    public void Select() 
    {
        tr.localScale = new Vector3(scale.x,scale.y,init_scale.z);
    }
    public void DeSelect()
    {
        tr.localScale = init_scale;
    }
}
