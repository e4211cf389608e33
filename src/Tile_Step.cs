/*
 * Pushes a row of tiles along local z to form a bar whose length follows a music value. Each tile
 * sits delta lower than the one before it. A tile that would pass max_height snaps to the cap, and
 * a short flash runs on it and on every tile before it. Start caches rest positions and per-tile
 * material instances, which FixedUpdate and the Lighting coroutine use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Tile_Step : MonoBehaviour {
    public Pos pos;
    public Mode mode;
    [SerializeField]
    private float _timer;
    [SerializeField]
    private List<Transform> tile_s;
    [SerializeField]
    private float max_height;
    [SerializeField]
    private float height;
    [SerializeField]
    private float delta;
    [SerializeField]
    private float min;
    [SerializeField]
    private float max = 100;

    private Vector3[] init_poses;
    /// <summary>
    /// Renderer.material returns an instance per tile, so each tile flashes on its own.
    /// </summary>
    private Material[] mat_s;
    /// <summary>
    /// Marks tiles already at the cap so the snap and flash happen once per crossing.
    /// </summary>
    private bool[] in_max;
    private float timer;

    private void Start()
    {
        init_poses = new Vector3[tile_s.Count];
        mat_s = new Material[tile_s.Count];
        in_max = new bool[tile_s.Count];
        for (int i = 0; i<tile_s.Count; i++)
        {
            init_poses[i] = tile_s[i].localPosition;
            mat_s[i] = tile_s[i].GetComponent<Renderer>().material;
            in_max[i] = false;
        }
    }

	void FixedUpdate () {
        float vis_value = 0;

        switch (mode)
        {
            case Mode.B:
                vis_value = _Vis_Manager_Controller.Get_Bass_Value();
                break;
            case Mode.H:
                vis_value = _Vis_Manager_Controller.Get_High_Value();
                break;
            case Mode.M:
                vis_value = _Vis_Manager_Controller.Get_Mid_Value();
                break;
            case Mode.V:
                vis_value = Music_Effect.packagedData;
                break;
        }
        // Values outside [min, max] freeze all tiles for this step.
        if (vis_value < min || vis_value > max)
        {
            return;
        }
        for (int i = 0; i < tile_s.Count; i++)
        {
            // The timer grows once per tile inside the loop, so when it passes _timer only the
            // tile reached at that moment updates, and the count starts again.
            timer += Time.deltaTime;
            if (timer > _timer)
            {
                // For example, height 2, value 10 and delta 3 give targets 20, 17 and 14 for tiles
                // 0, 1 and 2.
                float _pos = height * vis_value - i * delta;
                if (_pos > max_height)
                {
                    if (!in_max[i])
                    {
                        in_max[i] = true;
                        tile_s[i].DOKill();
                        // Snaps straight to the cap instead of tweening; with the example above
                        // and max_height 15, tiles 0 and 1 snap.
                        tile_s[i].localPosition = new Vector3(tile_s[i].localPosition.x, tile_s[i].localPosition.y, init_poses[i].z + max_height);
                        // Flashes this tile and every tile before it.
                        for (int j = i; j >= 0; j--)
                        {
                            StartCoroutine(Lighting(j));
                        }
                    }
                }
                else
                {
                    in_max[i] = false;
                    // Tween duration matches _timer, so each move is meant to finish before that
                    // tile's next update.
                    tile_s[i].DOLocalMoveZ(init_poses[i].z + _pos, _timer);
                }
                timer = 0;
            }
        }
    }
    /// <summary>
    /// Raises the tile's _AmbientPower to 2, then fades it back to 0, each over 0.2 s.
    /// </summary>
    private IEnumerator Lighting(int i)
    {
        mat_s[i].DOFloat(2, "_AmbientPower", 0.2f);
        yield return new WaitForSeconds(0.2f);
        mat_s[i].DOFloat(0, "_AmbientPower", 0.2f);
    }
}
