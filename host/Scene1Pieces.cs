// Scene 1's piece prefabs: 15 sets of the four colours (one set per skin), the grey enemy set, the bomb
// set and the tutorial piece. Each piece: a root on layer 8 with the touch collider, a kinematic
// Rigidbody and Element; child `trail` (Trail); child `3D` (Animation with elem_left/elem_right, the up
// and down halves); the collision collider on layer 10; bombs also `blow_col` (bomb_collider) and `aura`.
using PigeonCoopToolkit.Effects.Trails;
using StandIn;
using UnityEngine;

namespace Host
{
    public static partial class Scene1
    {
        sealed class Pieces
        {
            public GameObject[][] sets = new GameObject[15][];
            public GameObject[] enemy = new GameObject[4], bomb = new GameObject[4];
            public GameObject tutor;
        }

        static Pieces BuildPieces()
        {
            var p = new Pieces();
            for (int s = 0; s < 15; s++)
            {
                p.sets[s] = new GameObject[4];
                string field = s == 0 ? "elements_pref" : "elements_pref_" + (s + 1);
                for (int c = 0; c < 4; c++)
                    p.sets[s][c] = Kit.Prefab(Piece(field + "_" + c, MatcherTypes[c], Colours[c], "skin" + s));
            }
            for (int c = 0; c < 4; c++)
            {
                p.enemy[c] = Kit.Prefab(Piece("elements_pref_enemy_" + c, Color_Type.grey, Grey, "enemy"));
                p.bomb[c] = Kit.Prefab(Piece("elements_pref_bomb_" + c, Color_Type.bomb, BombColour, "bomb"));
            }
            p.tutor = Kit.Prefab(TutorPiece());
            return p;
        }

        static GameObject Piece(string name, Color_Type type, Color colour, string look)
        {
            GameObject go = Kit.Obj(name);
            go.layer = 8;
            Kit.Add<BoxCollider>(go, "isTrigger", true, "size", new Vector3(1.6f, 1f, 1.6f));
            Kit.Add<Rigidbody>(go, "isKinematic", true, "useGravity", false);

            GameObject trail = Kit.Obj("trail", go.transform);
            Kit.Add<Trail>(trail);
            GameObject d3 = Kit.Obj("3D", go.transform);
            Animation anim = Anim(d3, null, Clip("elem_left", 0.3f), Clip("elem_right", 0.3f));
            Transform upHalf = Mesh("up", d3.transform, new Vector3(0, 0, 0.25f), colour).transform;
            Transform downHalf = Mesh("down", d3.transform, new Vector3(0, 0, -0.25f), colour).transform;
            upHalf.GetComponent<MeshRenderer>().sharedMaterial.name = look + "_" + type + "_up";
            downHalf.GetComponent<MeshRenderer>().sharedMaterial.name = look + "_" + type + "_down";
            GameObject blur = Kit.Obj("blur_sprend", go.transform);
            SpriteRenderer blurSprite = Kit.Add<SpriteRenderer>(blur, "sprite", Art.Sprite("blur", 1.2f, 1.2f),
                "color", new Color(colour.r, colour.g, colour.b, 0.4f));

            GameObject col = Kit.Obj("collision_collider", go.transform);
            col.layer = 10;
            BoxCollider collision = Kit.Add<BoxCollider>(col, "isTrigger", true, "size", new Vector3(1f, 1f, 1f));

            if (type == Color_Type.bomb)
            {
                GameObject blowCol = Kit.Obj("blow_col", go.transform);
                SphereCollider sphere = Kit.Add<SphereCollider>(blowCol, "isTrigger", true, "radius", 0f);
                sphere.enabled = false;
                Kit.Add<bomb_collider>(blowCol, "col", sphere);
                GameObject aura = Mesh("aura", go.transform, Vector3.zero, new Color(colour.r, colour.g, colour.b, 0.5f));
                Anim(aura, Clip("bomb_aura", 0.5f));
            }

            Kit.Add<Element>(go,
                "_color", type,
                "collision_collider", collision,
                "main_color", colour,
                "can_drag", true,
                "music_affect", true,
                "move", true,
                "check_finish", type != Color_Type.grey && type != Color_Type.bomb,
                "boosting", false,
                "sliced", false,
                "can_boost", true,
                "affect_by_teleport", true,
                "time_to_destroy", 0.4f,
                "destroy_score", 1,
                "_3D", d3,
                "_3d_down_tr", downHalf,
                "_3d_up_tr", upHalf,
                "_3d_anim", anim,
                "blur_sprend", blurSprite);
            return go;
        }

        /// <summary>The tutorial piece: a green piece that spawns in lane 0 (the pink collector's), slows to a
        /// stop and shows the hint until the player drags it to the green collector's lane.</summary>
        static GameObject TutorPiece()
        {
            GameObject go = Piece("elem_tutor", Color_Type.green, Colours[1], "tutor");
            GameObject hint = Mesh("anim", go.transform, new Vector3(1f, 0.5f, 0), Color.white);
            Animation hintAnim = Anim(hint, Clip("tutor_hint", 1f, WrapMode.Loop));
            Element el = go.GetComponent<Element>();
            el.called_object = go;
            // Kept past the 0.5 s after which Elem_Tutorial ends the tutorial, so the emptied container
            // does not bring a second tutorial piece.
            el.time_to_destroy = 1f;
            Kit.Add<Elem_Tutorial>(go, "el", el, "anim", hintAnim);
            return go;
        }
    }
}
