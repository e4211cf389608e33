/*
 * Runs a one-shot tween that moves the tile to a given local y and back, and marks the tile busy
 * for the duration. Camera_Zone checks ready before calling AddImpulse.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class Tile_Impulse : MonoBehaviour {
    [SerializeField]
    private float force = 5;
    /// <summary>
    /// False while an animation runs; a tile is busy for 2 * time + 0.5 s, for example 0.9 s when
    /// time is 0.2.
    /// </summary>
    public bool ready = true;
    private Rigidbody rigid_b;
    private Transform trans;
    private float height;
    private float time;
    private Vector3 init_pos;

    private void Awake()
    {
        trans = transform;
        // Resting position that the tile returns to after each impulse.
        init_pos = trans.localPosition;
        ready = true;
    }
    public void AddImpulse(float h, float t)
    {
        height = h;
        time = t;

        StartCoroutine(animate());
    }
    private IEnumerator animate()
    {
        ready = false;
        // height is an absolute local y target, not an offset from the rest position.
        transform.DOLocalMoveY(height, time);
        yield return new WaitForSeconds(time);
        transform.DOLocalMoveY(init_pos.y, time);
        // The extra half second after the return tween keeps the tile from being retriggered at
        // once.
        yield return new WaitForSeconds(time + 0.5f);
        ready = true;
    }
}
