/*
 * Drives one skin cell in a selection grid, with its lock and selection state persisted in
 * PlayerPrefs under keys that end in index. Init and Is_Locked read those keys, and Select,
 * Deselect and Unlock write them. Update_Graphics turns the state into icon visibility and scale.
 * Each time the cell is enabled it redraws and pops in with a delay based on its index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Skin_Item : MonoBehaviour
{
    [SerializeField]
    Button btn;
    /// <summary>
    /// When set, clicks are ignored even on unlocked items.
    /// </summary>
    [SerializeField]
    bool freez;

    [Space(15)]
    [SerializeField]
    Image skin_icon;
    [SerializeField]
    Image siluet_icon;
    [SerializeField]
    Image outline;
    [SerializeField]
    Image lock_icon;
    [SerializeField]
    GameObject _3D_prefab;

    [Space(15)]
    [SerializeField]
    public int index;
    public bool is_locked;
    public bool is_selected;
    public int score;

    ParticleSystem psys;

    Vector3 init_scale;

    void Awake()
    {
        // Expects the lock icon's first child to carry the particle system played on unlock.
        psys = lock_icon.transform.GetChild(0).GetComponent<ParticleSystem>();

        if (btn == null)
        {
            btn = GetComponent<Button>();
        }

        btn.onClick.AddListener(() =>
        {
            ButtonClick();
        });
    }

    private void OnEnable()
    {
        Update_Graphics();
        StartCoroutine(Show());
    }


    /// <summary>
    /// An unset PlayerPrefs key reads as 0, so an item never saved starts locked and unselected.
    /// Init changes only the fields; the graphics follow on the next enable or Select/Deselect
    /// call.
    /// </summary>
    public void Init()
    {
        is_locked = true;
        is_selected = false;

        if (PlayerPrefs.GetInt("skin_item_unlock_" + index.ToString()) == 1)
        {
            is_locked = false;
        }

        if (PlayerPrefs.GetInt("skin_item_select_" + index.ToString()) == 1)
        {
            is_selected = true;
        }
    }




    /// <summary>
    /// Locked or frozen items do nothing. Otherwise a click toggles this item's own selection;
    /// other items are not touched here.
    /// </summary>
    void ButtonClick()
    {
        if (freez)
        {
            return;
        }

        if (is_locked)
        {
                return;
        }

        Audio_Manager._Play(Audio_types.click, 0.7f);

        if (is_selected)
        {
            Deselect();
        }
        else
        {
            Select();
        }
    }




    /// <summary>
    /// A selected item sits at 0.87 scale and an unselected one at 0.82. The scale is saved in
    /// init_scale so Show grows the item back to it.
    /// </summary>
    void Update_Graphics()
    {
        lock_icon.enabled = is_locked;
        outline.gameObject.SetActive(is_selected);
        siluet_icon.enabled = is_locked;
        skin_icon.enabled = !is_locked;

        if (is_selected)
        {
            transform.localScale = Vector3.one * 0.87f;
        }
        else
        {
            transform.localScale = Vector3.one * 0.82f;        
        }

        init_scale = transform.localScale;
    }




    /// <summary>
    /// Staggers the pop-in by index. For example, index 10 waits 0.2 s, then scales from zero to
    /// init_scale over 0.3 s.
    /// </summary>
    IEnumerator Show()
    {
        transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(index * 0.02f);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", init_scale, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }




    public void Select()
    {
        is_selected = true;

        PlayerPrefs.SetInt("skin_item_select_" + index.ToString(), 1);
        Update_Graphics();
    }


    public void Deselect()
    {
        is_selected = false;

        PlayerPrefs.SetInt("skin_item_select_" + index.ToString(), 0);
        Update_Graphics();
    }


    /// <summary>
    /// Saves the unlock and reports it to Analytics_Manager, then plays the unlock effect, which
    /// also selects the item.
    /// </summary>
    public void Unlock()
    {        
        is_locked = false;

        PlayerPrefs.SetInt("skin_item_unlock_" + index.ToString(), 1);

        Analytics_Manager.UnlockNewChar();

        StartCoroutine(Unlock_Anim());
    }


    /// <summary>
    /// Sets the icons by hand instead of calling Update_Graphics, so the scale is not refreshed
    /// until Select runs 0.1 s later.
    /// </summary>
    IEnumerator Unlock_Anim()
    {
        lock_icon.enabled = false;
        siluet_icon.enabled = false;
        skin_icon.enabled = true;

        psys.Play();

        yield return new WaitForSeconds(0.1f);

        Select();
    }


    /// <summary>
    /// Re-reads the saved unlock key and overwrites is_locked, so the result reflects PlayerPrefs
    /// rather than the field's earlier value.
    /// </summary>
    public bool Is_Locked()
    {
        is_locked = true;

        if (PlayerPrefs.GetInt("skin_item_unlock_" + index.ToString()) == 1)
        {
            is_locked = false;
        }
        return is_locked;
    }



  
}
