/*
 * Runs the seven-item game mode dropdown. Load reads each mode's lock state from _Settings, and
 * Init wires the header button and the item buttons to _ButtonClick. A click either toggles the
 * list, selects an unlocked mode, or opens the info banner for a locked one. Show and hide play
 * staggered scale tweens and raise OnModeOpened and OnModeClosed. A nonzero "new_attention"
 * PlayerPrefs flag pulses the attention icon and, on the next open, plays the unlock animation for
 * the mode stored in "unlocked_index". Load and Init must run before the dropdown is used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class Mode_State_Manager : MonoBehaviour
{
    /// <summary>
    /// Listeners get no arguments. They only learn that the dropdown has opened or closed.
    /// </summary>
    public delegate void OnModeChanges();
    public event OnModeChanges OnModeOpened;
    public event OnModeChanges OnModeClosed;

    [Space(20)]
    [SerializeField]
    Main_Menu menu;
    [SerializeField]
    RectTransform mode_tr;

    [Space(20)]
    [SerializeField]
    RawImage attention_icon;
    [SerializeField]
    Image border_bold;

    [Space(20)]
    [SerializeField]Button current_mode_btn;
    [SerializeField]Text current_mode_text;

    [Space(20)]
    [SerializeField]float open_delay;
    [Space(20)]
    [SerializeField]
    Transform[] modes;
    [SerializeField]
    bool[] lock_s;
    [SerializeField]
    RawImage[] lock_icons;
    [SerializeField]
    RawImage [] attent_icons;
    [SerializeField]
    Transform selection;

    [Space(20)]
    [SerializeField]
    Text info_score;
    [SerializeField]
    Text info_mode_1;
    [SerializeField]
    Text info_mode_2;

    /// <summary>
    /// Index of the selected mode. It is read from settings in Start and changed only when an
    /// unlocked item is clicked.
    /// </summary>
    int current_index;
    bool new_attention;
    /// <summary>
    /// Reset to false whenever a selection or a locked click hides the list, so the next header
    /// click opens it again.
    /// </summary>
    public bool dropdown_is_open; 

    void Start ()
    {
        current_index = (int)_Settings.Get_Selected_Mode();
        Set_Current(current_index);
    }
    /// <summary>
    /// If attention is pending, this lifts the panel to its open position and raises OnModeOpened,
    /// but it does not animate the items.
    /// </summary>
    public void Check_Attention() 
    {
        if (Have_New_Attention())
        {
            mode_tr.anchoredPosition = new Vector2(-18.099f, 0);
            if (OnModeOpened != null) OnModeOpened();
        }
    }
    public void Load()
    {
        // A stored state of 0 means locked. The slot order (classic, shoot, madness, barrier,
        // throw, teleport, scenario) must match modes, lock_icons and the button indices, and
        // lock_s needs at least seven entries.
        lock_s[0] = (_Settings.mode_classic_state == 0 ) ? true : false;
        lock_s[1] = (_Settings.mode_shoot_state    == 0 ) ? true : false;
        lock_s[2] = (_Settings.mode_madness_state  == 0 ) ? true : false;
        lock_s[3] = (_Settings.mode_barrier_state  == 0 ) ? true : false;
        lock_s[4] = (_Settings.mode_throw_state    == 0 ) ? true : false;
        lock_s[5] = (_Settings.mode_teleport_state == 0 ) ? true : false;
        lock_s[6] = (_Settings.mode_scenario_state == 0 ) ? true : false;

        attention_icon.enabled = false;
        border_bold.enabled = false;

        if (Have_New_Attention()) 
        {
            attention_icon.enabled = true;
            border_bold.enabled = true;
            // The running pulse is stopped first so repeated Load calls do not stack several Fade
            // loops.
            StopCoroutine("Fade");
            StartCoroutine("Fade");
        }
    }

    /// <summary>
    /// One pulse fades the icon and border to full alpha and back over 1.4 seconds. It then
    /// restarts itself by name, so StopCoroutine("Fade") ends the cycle.
    /// </summary>
    IEnumerator Fade() 
    {
        attention_icon.DOColor(new Color(1f, 1f, 1f, 1f), 0.7f);
        border_bold.DOColor(new Color(1f, 1f, 1f, 1f), 0.7f);
        yield return new WaitForSeconds(0.7f); 
        attention_icon.DOColor(new Color(1f, 1f, 1f, 0f), 0.7f);
        border_bold.DOColor(new Color(1f, 1f, 1f, 0f), 0.7f);
        yield return new WaitForSeconds(0.7f);
        StartCoroutine("Fade");
    }
    /// <summary>
    /// Each delegate captures a constant index, and -1 marks the header button. AddListener appends
    /// listeners, so every call to Init adds another full set.
    /// </summary>
    public void Init()
    {
        current_mode_btn.onClick.AddListener( delegate 
        {
            _ButtonClick(-1);
        });
        modes[0].GetComponent<Button>().onClick.AddListener(delegate
        {
            _ButtonClick(0);
        });
        modes[1].GetComponent<Button>().onClick.AddListener(delegate
        {
            _ButtonClick(1);
        });
        modes[2].GetComponent<Button>().onClick.AddListener(delegate
        {
            _ButtonClick(2);
        });
        modes[3].GetComponent<Button>().onClick.AddListener(delegate
        {
            _ButtonClick(3);
        });
        modes[4].GetComponent<Button>().onClick.AddListener(delegate
        {
            _ButtonClick(4);
        });
        modes[5].GetComponent<Button>().onClick.AddListener(delegate
        {
            _ButtonClick(5);
        });
        modes[6].GetComponent<Button>().onClick.AddListener(delegate 
        {
            _ButtonClick(6);
        });
        dropdown_is_open = false;
        Hide_DropDown();
    }
 /// <summary>
 /// The click sound plays for every button. A header click returns early. Any other index is
 /// treated as a slot in lock_s.
 /// </summary>
 void _ButtonClick(int index)
 {
     Audio_Manager._Play(Audio_types.click,0.7f);
     switch (index)
     {
         case -1:

             if (dropdown_is_open)
                 Hide_DropDown();
             else
                 Show_DropDown();

             // The flag is flipped only after Show or Hide has run.
             dropdown_is_open = !dropdown_is_open;
             return;
             
    }

     if (lock_s[index])
     {
         menu.Open_Mode_Info_Banner();
         dropdown_is_open = false;
         Hide_DropDown();
         // The banner shows the score needed for this mode and the names of the modes on either
         // side in the unlock order, translated for the current language.
         info_score.text = (Get_Score_For_NextMode(index)).ToString();
         info_mode_1.text = Lang_Manager.Get_UI_Text(_Settings.selected_language, ((Mode_ID)_Settings.Prev_Mode_Unlock(index)).ToString(), true);
         info_mode_2.text = Lang_Manager.Get_UI_Text(_Settings.selected_language, ((Mode_ID)_Settings.Next_Mode_Unlock(index)).ToString(), true);
     }
     else
     { 
                // Only slot 6 enables scenario mode. Every other selection turns it off.
                if (index == 6)
                    _Settings.scenario_enabled = true;
                else
                    _Settings.scenario_enabled = false;
                _Settings.Set_Selected_Mode((Mode_Type)index, true);
                current_index = index;
                Set_Current(index);
                dropdown_is_open = false;
                Hide_DropDown();
     }
 }
    /// <summary>
    /// Takes the selection from settings and uses the label's localized string. The overload below
    /// reads the raw Text instead. Both place the selection marker 0.1 units above the item.
    /// </summary>
    public void Set_Current()
    {
        int index = (int)_Settings.Get_Selected_Mode();
        current_mode_text.text = modes[index].FindChild("mode").GetComponent<Language_assistance>().Get_Text_String();
        selection.position = new Vector3(selection.position.x,modes[index].position.y + 0.1f,selection.position.z);
    }
    public void Set_Current(int index)
    {
        current_mode_text.text = modes[index].FindChild("mode").GetComponent<Text>().text;
        selection.position = new Vector3(selection.position.x,modes[index].position.y + 0.1f,selection.position.z);       
    }
    /// <summary>
    /// Logs the index on every call.
    /// </summary>
    public int Get_Current() 
    {
        Debug.Log("current_index "+current_index);
        return current_index;
    }

    /// <summary>
    /// Raises OnModeOpened before anything animates, moves the panel up to y 143.3, and shows a
    /// lock icon for each locked slot. lock_icons needs at least as many entries as lock_s.
    /// </summary>
    public void Show_DropDown()
    {
        if (OnModeOpened != null) OnModeOpened();
        mode_tr.anchoredPosition = new Vector2(-18.099f, 143.3f);
        for (int i = 0; i < lock_s.Length; i++)
        {
            lock_icons[i].gameObject.SetActive(lock_s[i]);
        }
        StartCoroutine(DropDownShow());
        if (Have_New_Attention())
        {
            int index = PlayerPrefs.GetInt("unlocked_index");
            // The newly unlocked slot's lock is shown even if lock_s already says it is open, so
            // the unlock animation has a lock to break.
            lock_icons[index].gameObject.SetActive(true);
            StartCoroutine(Unlock(index));
        }
    }
    public void Hide_DropDown()
    {
        StartCoroutine(DropDownHide());
    }
    /// <summary>
    /// Every item starts active with zero height. After open_delay, item i grows over 0.01*i
    /// seconds, and the coroutine waits that long before the next item, so the items cascade
    /// downward. Item 0 opens at once, and seven items add 0.21 seconds. The marker appears last.
    /// </summary>
    IEnumerator DropDownShow()
    {
        for (int i = 0; i < modes.Length; i++) 
        {
            modes[i].gameObject.SetActive(true);
            modes[i].localScale = new Vector3(modes[i].localScale.x,0f,1f);
        }
        yield return new WaitForSeconds(open_delay);
        for (int i = 0; i < modes.Length; i ++)
        {
            modes[i].DOScaleY(0.414206f,0.01f*i);
            yield return new WaitForSeconds(0.01f * i);
        }
        selection.gameObject.SetActive(true);
    }
    /// <summary>
    /// Collapses the items from the last one up, 0.01 seconds each, then deactivates them all.
    /// OnModeClosed fires only after the whole sequence, about 0.07 seconds for seven items.
    /// </summary>
    IEnumerator DropDownHide() 
    {
        for (int i = modes.Length-1; i >= 0; i--)
        {
            modes[i].DOScaleY(0f, 0.01f);
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < modes.Length; i++)
        {
            modes[i].gameObject.SetActive(false);
        }
        selection.gameObject.SetActive(false);
        if (OnModeClosed != null) OnModeClosed();
    }

    /// <summary>
    /// Clears the lock and the attention flag, then stops the pulse. After half a second it hides
    /// the lock image, plays the particle system on the lock's first child, and slides the item's
    /// nested child to local x 700.
    /// </summary>
    IEnumerator Unlock(int index)
    {
        lock_s[index] = false;
        PlayerPrefs.SetInt("new_attention",0);
        attention_icon.enabled = false;
        border_bold.enabled = false;
        StopCoroutine("Fade");
        yield return new WaitForSeconds(0.5f);
        lock_icons[index].enabled = false;
        lock_icons[index].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        modes[index].GetChild(1).GetChild(0).DOLocalMoveX(700, 1f).SetEase(Ease.InExpo);
    }

    public int Get_Score_For_NextMode(int index) 
    {
        // Indexed by mode slot, so scores_to_unlock must cover every slot that can be locked.
        return _Settings.scores_to_unlock[index];
    }
    public bool Have_New_Attention()
    {
        // GetInt returns 0 for a missing key, so no attention is pending until the flag is set to
        // a nonzero value.
        if (PlayerPrefs.GetInt("new_attention") != 0)
            return true;
        else
            return false;
    }
}
