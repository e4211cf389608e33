/*
 * Drives one falling game piece. Start reads the global direction and Game_Manager's mode to set a
 * speed multiplier, and the catcher mode hands the piece to physics. Once Game_Manager.game_ready
 * is true, Update translates the piece along world Z each frame, and some modes also scale it with
 * the music level. Player actions call Select, Boost, Shoot_This or the Slice coroutine. Each of
 * these ends in Destruct, which hides the visuals, disables the colliders, notifies called_object
 * and schedules destruction after time_to_destroy.
 */
using UnityEngine;
using System.Collections;
using PigeonCoopToolkit.Effects.Trails;

public class Element : MonoBehaviour {

    [Space(10)]
    public Color_Type _color;

    public Collider collision_collider;
    public Color main_color;


    [Space(15)]
    public bool can_drag;
    public bool music_affect;
    public bool move;
    public bool check_finish;
    public bool boosting;
    public bool sliced;
    public bool can_boost = true;
    public bool affect_by_teleport = true;


    [Space(15)]
    public float time_to_destroy;
    public int destroy_score;
    [Space(15)]
    public GameObject called_object;



    /// <summary>
    /// Sign of the Z movement, copied from Game_Manager.global_direction in Start and multiplied
    /// into every Translate call.
    /// </summary>
    private int direction;
    /// <summary>
    /// Multiplier on Game_Manager.global_speed. Start sets it per mode, and Change_Speed and Boost
    /// later overwrite it.
    /// </summary>
    private float speed;
    /// <summary>
    /// Y-scale sign set by Correct_Elem. The madness and shoot branches multiply their music-driven
    /// Y scale by it so the flip is kept.
    /// </summary>
    private int scale_dir;

    private Transform _transform;
    private Trail trail;



    [Header("________________ EFFECTS __________________________________________________________")]
    public GameObject _3D;
    public Transform _3d_down_tr;
    public Transform _3d_up_tr;
    public Animation _3d_anim;
    public SpriteRenderer blur_sprend;




    /// <summary>
    /// Awake runs before Start and before any other component's Start, so the cached transform is
    /// ready when Correct_Elem and Mode_Update use it.
    /// </summary>
    private void Awake()
    {
        _transform = transform;
    }


    private void Start(){

        move = true;
        direction = Game_Manager.global_direction;
        Correct_Elem();

        // Slice and Destruct check trail for null before using it, but Boost uses it directly.
        trail = _transform.FindChild("trail").GetComponent<Trail>();

        switch (Game_Manager._mode) {
            case Mode_Type.classic:
                speed = 1f;
            break;

            case Mode_Type.madness:
                speed = 0.55f;
            break;

            case Mode_Type.shoot:
                speed = 0.8f;
                if(_color == Color_Type.bomb){
                    speed = 1.5f;
                }
            break;

            case Mode_Type.barrier:
                speed = 0.7f;
                can_boost = false;
            break;

            case Mode_Type.teleport:
                speed = 1f;
                can_boost = false;
            break;

            // Speed 0 and the missing catcher case in Mode_Update mean the script never moves the
            // piece itself. Gravity on a non-kinematic Rigidbody, plus the added throw_up
            // component, move it instead.
            case Mode_Type.catcher:
                speed = 0f;
                can_boost = false;
                music_affect = false;
                collision_collider.enabled = false;

                GetComponent<Rigidbody>().isKinematic = false;
                GetComponent<Rigidbody>().useGravity = true;
                gameObject.AddComponent<throw_up>();
            break;
        }

    }


    /// <summary>
    /// Until the game is ready, pieces stay where they spawned.
    /// </summary>
    private void Update () {

        if(!Game_Manager.game_ready)
            return;

        Mode_Update(Game_Manager._mode);
    }


    /// <summary>
    /// A direction of -1 keeps the normal scale and 1 mirrors Y. Any other value changes nothing,
    /// so scale_dir keeps its default of 0.
    /// </summary>
    private void Correct_Elem(){
        if(Game_Manager.global_direction == -1){
            transform.localScale = new Vector3(1f, 1f, 1f);
            scale_dir = 1;
        }
        else if(Game_Manager.global_direction == 1) {
            transform.localScale = new Vector3(1f, -1f, 1f);
            scale_dir = -1;
        }
    }



    /// <summary>
    /// Movement per frame is direction * deltaTime * global_speed * speed. For example, -1 * 0.02 *
    /// 5 * 1 moves the piece -0.1 along world Z. The madness and shoot modes add a music term, and
    /// catcher has no case here.
    /// </summary>
    private void Mode_Update(Mode_Type mode){
        switch (mode) {
            case Mode_Type.classic:
                if(move)
                    _transform.Translate(0f, 0f, direction * Time.deltaTime * Game_Manager.global_speed * speed, Space.World);
            break;

            case Mode_Type.madness:
                if(music_affect)
                    _transform.localScale = new Vector3(Music_Effect.packagedData * 0.002f + 0.8f, (Music_Effect.packagedData * 0.002f + 0.8f)* scale_dir, 1f);

                if(move)
                    _transform.Translate(0f, 0f, direction * Time.deltaTime * Game_Manager.global_speed * speed + Music_Effect.packagedData * 0.03f* direction * Time.deltaTime, Space.World);
            break;

            case Mode_Type.shoot:
                if(music_affect)
                    _transform.localScale = new Vector3(Music_Effect.packagedData * 0.002f + 0.8f, (Music_Effect.packagedData * 0.002f + 0.8f)* scale_dir, 1f);

                if(move)
                    _transform.Translate(0f, 0f, direction * Time.deltaTime * Game_Manager.global_speed * speed + Music_Effect.packagedData * 0.02f* direction * Time.deltaTime, Space.World);
            break;

            case Mode_Type.barrier:
                if(move)
                    _transform.Translate(0f, 0f, direction * Time.deltaTime * Game_Manager.global_speed * speed, Space.World);

                if(music_affect){}
            break;

            case Mode_Type.teleport:
                if(move)
                    _transform.Translate(0f, 0f, direction * Time.deltaTime * Game_Manager.global_speed * speed, Space.World);
            break;

        }
    }


    /// <summary>
    /// Replaces the per-mode speed from Start outright. SLow_Effects sets it to 0.4 on entry and 1
    /// on exit, whatever the mode's original value was.
    /// </summary>
    public void Change_Speed(float var){
        speed = var;
    }


    public void ToLeft(){
        _3d_anim.Play("elem_left");
    }


    public void ToRight(){
        _3d_anim.Play("elem_right");
    }


    public void ToDown(){

    }



    public void Blow(){

        GameObject blow_part = Instantiate(Effect_Manager.elem_blow_part);
        blow_part.transform.position = _transform.position;
        blow_part.GetComponent<blow_particle_controller>().Init(main_color);
    }

    public void Death(){

        GameObject death_part = Instantiate(Effect_Manager.elem_death_part);
        death_part.transform.position = _transform.position;
        death_part.GetComponent<death_particle_controller>().Init(main_color);
    }



    /// <summary>
    /// Dividing by global_speed cancels the multiply in Mode_Update, so the piece moves at about 40
    /// * dir units per second. For example, a global_speed of 5 gives speed 8, and 8 * 5 = 40.
    /// Clearing can_drag stops further dragging of a boosted piece.
    /// </summary>
    public void Boost(int dir = 1){
        if(!can_boost)
            return;

        speed = 40 * dir / Game_Manager.global_speed;
        trail.TrailData.Lifetime = 1f;

        boosting = true;
        can_drag = false;

        if(_3D != null){
            ToDown();
        }

    }



    /// <summary>
    /// The Y scale uses the opposite sign of global_direction, which matches Correct_Elem's flip at
    /// the larger 1.12 size. A grey piece ends the game and destroys itself. A bomb goes through
    /// Shoot_This, which does not need gm for bombs. called_object gets Select_Func whichever
    /// branch ran.
    /// </summary>
    public void Select(Game_Manager gm){
        transform.localScale = new Vector3(1.12f, -1.12f * Game_Manager.global_direction, 1f);

        if(_color == Color_Type.grey){
            gameObject.tag = "unavailable";

            gm._Game_OVER();
            Death();
            Destruct();
        }else if(_color == Color_Type.bomb){
            gameObject.tag = "unavailable";
            Shoot_This();

            Audio_Manager._Play(7, 0.6f);
        }


        if(called_object != null)
            called_object.SendMessage("Select_Func");

    }


    /// <summary>
    /// gm is used only in the grey branch, which returns before Blow. A bomb triggers its blow_col
    /// child's bomb_collider and hides the "3D" child, then continues to Blow and Destruct like an
    /// ordinary piece.
    /// </summary>
    public void Shoot_This(Game_Manager gm = null){
        Audio_Manager._Play(6, 0.2f);

        if(_color == Color_Type.bomb){
            transform.FindChild("blow_col").GetComponent<bomb_collider>().Blow();
            transform.FindChild("3D").gameObject.SetActive(false);

            Audio_Manager._Play(7, 0.4f);
        }else if(_color == Color_Type.grey){
            gm._Game_OVER();
            Death();
            Destruct();
            return;
        }
        Blow();
        Destruct();
    }





    /// <summary>
    /// Runs as a coroutine, so it must be started with StartCoroutine. The colliders are disabled
    /// first so the piece raises no more triggers while its halves fly apart. Destruct comes only
    /// after the 2-second wait, so the halves stay visible during that time.
    /// </summary>
    public IEnumerator Slice(Game_Manager gm = null){
        GetComponent<Collider>().enabled = false;
        collision_collider.enabled = false;
        sliced = true;
        if(trail != null){
            trail.Emit = false;
            trail.gameObject.SetActive(false);
        }

        if(blur_sprend != null){
            blur_sprend.enabled = false;
        }

        Blow();

        if(_color == Color_Type.bomb){
            transform.FindChild("blow_col").GetComponent<bomb_collider>().Blow();
            Audio_Manager._Play(7, 1f);
        }else{
            Audio_Manager._Play(6, 0.2f);
        }

        //деактивируем
        Renderer[] rends = _3D.GetComponentsInChildren<Renderer>();
        for(int i = 0; i < rends.Length; i++){
            rends[i].material = _Settings.Get_inactive_mat();
        }





        //применяем физику (даем разлет при смерти) 
        Rigidbody rb_up = _3d_up_tr.gameObject.AddComponent<Rigidbody>();
        Rigidbody rb_down = _3d_down_tr.gameObject.AddComponent<Rigidbody>();


        // The int overload of Random.Range excludes its maximum, so the force scale is 300 to 499.
        rb_up.AddForce(
            new Vector3(1, 0, 2) * UnityEngine.Random.Range(300, 500)
        );

        rb_up.AddTorque(
            new Vector3(1, 2, -1) * UnityEngine.Random.Range(350, 450)
        );




        rb_down.AddForce(
            new Vector3(-1, 0, 2) * UnityEngine.Random.Range(300, 500)
        );

        rb_down.AddTorque(
            new Vector3(-1, 2, 1) * UnityEngine.Random.Range(350, 450)
        );



        //проверка на плохой элемент и останавливаем игру
        if(_color == Color_Type.grey){
            Death();
            gm._Game_OVER();
        }


        //дальше
        yield return new WaitForSeconds(2f);

        Destruct();
    }







    /// <summary>
    /// Sets sliced and switches off collision before anything else, so a piece being destroyed is
    /// not matched again. Destroy with a time_to_destroy of 0 removes the object at the end of the
    /// frame.
    /// </summary>
    public void Destruct(){
        collision_collider.enabled = false;
        GetComponent<Collider>().enabled = false;
        sliced = true;

        if(_3D != null){
            _3D.SetActive(false);
        }

        if(blur_sprend != null){
            blur_sprend.enabled = false;
        }

        if(trail != null){
            trail.Emit = false;
            trail.gameObject.SetActive(false);
        }

        if(called_object != null)
            called_object.SendMessage("Called_Func");

        Destroy(gameObject, time_to_destroy);
    }



}
