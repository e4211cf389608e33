/*
 * When another collider on layer 10 enters while this collider is enabled, calls Blow and then
 * Destruct on the Element above it.
 */
using UnityEngine;
using DG.Tweening;

public class Border_Collider : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (GetComponent<Collider>().enabled)
        {
            if (col.gameObject.layer == 10)
            {
                var e = col.GetComponentInParent<Element>();

                e.Blow();
                e.Destruct();
            }
        }
    }
}
