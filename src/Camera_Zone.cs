/*
 * Keeps a list of tiles currently inside this trigger and gives them random upward impulses scaled
 * by the music value. Tiles on layer 12 join the list through OnTriggerEnter once the entry count
 * reaches a random threshold, and leave it through OnTriggerExit. FixedUpdate reads
 * Music_Effect.packagedData and picks a few ready tiles each step, and each picked tile runs its
 * own rise-and-return animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Camera_Zone : MonoBehaviour {
    [SerializeField]
    private float min;
    [SerializeField]
    private float max = 100;
    [Space(20)]
    [SerializeField]
    private float x_pos;
    [SerializeField]
    private Mode mode;

    /// <summary>
    /// Last music value read in FixedUpdate, used as the impulse magnitude.
    /// </summary>
    private float vis_value;
    private float timer;
    private List<Tile_Impulse> tiles;
    private int step;
    private float coeff;
    /// <summary>
    /// Number of layer-12 entries counted before tiles start joining the list; Random.Range with
    /// ints excludes the upper bound, so this is 5 to 9.
    /// </summary>
    private int max_step;
    [Range(5, 200)]
    [SerializeField]
    private int random = 20;
    [SerializeField]
    private int dir = 1;
    [SerializeField]
    private float force = 0.1f;
    [SerializeField]
    private float time = 0.2f;

    // Use this for initialization
    void Start () {
        tiles = new List<Tile_Impulse>();
        // Set here and never changed afterwards, so the threshold holds for the object's lifetime.
        max_step = Random.Range(5, 10);

        // Slides the zone to local x = x_pos over half a second, using iTween.
        iTween.MoveTo(gameObject, iTween.Hash("x", x_pos, "islocal", true,"time",0.5f));
    }

    private void FixedUpdate()
    {
        vis_value = Music_Effect.packagedData;
        // The divisor shrinks when the value passes min, so loud input lifts tiles higher; for
        // example, a value of 140 gives 140 / 70 = 2 instead of 0.7.
        coeff = 200f;
        if(vis_value > min)
        {            
            coeff = 70f;
        }

        for (int i = 0; i < tiles.Count; i++)
        {
            int rand = Random.Range(0, random);
            // The draw equals 5 with chance 1 in random, about 1 in 20 at the default, so only a
            // scattered few tiles fire each step; busy tiles report ready as false and are
            // skipped.
            if (rand == 5 && tiles[i].ready)
            {
                // Tile_Impulse treats this as an absolute local y target, not an offset, and dir
                // flips its sign.
                tiles[i].AddImpulse(dir * vis_value / coeff, time);
            }
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 12)
        {           
            // step is never reset, so once the threshold is reached every later entering tile is
            // added.
            step++;

            if (step >= max_step)
            {
                Tile_Impulse t_imp = col.GetComponent<Tile_Impulse>();
                tiles.Add(t_imp);
            }
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer == 12)
        {
            Tile_Impulse t_imp = col.GetComponent<Tile_Impulse>();
            // Tiles that left the zone stop receiving impulses.
            tiles.Remove(t_imp);
        }
    }
}
