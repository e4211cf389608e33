/*
 * Scales this object's RectTransform by the length of its Text. Shortly after each enable, the
 * character count is tested against the first three length bands in order, and the first band that
 * contains it sets the x and y scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Font_Size_Changer : MonoBehaviour {
    /// <summary>
    /// One length band: min and max are inclusive character counts, and scale is applied to both x
    /// and y.
    /// </summary>
    [System.Serializable]
    private class Font_Trans
    {
        [SerializeField]
        public float min ,max;
        [SerializeField]
        public float scale;
    }

    [SerializeField]
    private Font_Trans[] font_trans;
    private Text text;

    private IEnumerator Process()
    {
        // The check runs 0.05 seconds after enabling rather than inside OnEnable itself.
        yield return new WaitForSeconds(0.05f);
        _Process();
    }

    void OnEnable()
    {
        StartCoroutine(Process());
    }

    void _Process()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }

        RectTransform rect = text.GetComponent<RectTransform>();

        float t_len = text.text.Length;
        // Clamp returns t_len unchanged only when min <= t_len <= max. For example, length 12 with
        // band 10–20 matches and the scale becomes that band's scale. If no band matches, the
        // previous scale stays.
        if(t_len == Mathf.Clamp(t_len , font_trans[0].min , font_trans[0].max))
        {
            rect.localScale = new Vector3(font_trans[0].scale , font_trans[0].scale ,1);
            return;
        }

        if (t_len == Mathf.Clamp(t_len, font_trans[1].min, font_trans[1].max))
        {
            rect.localScale = new Vector3(font_trans[1].scale, font_trans[1].scale, 1);
            return;
        }

        if (t_len == Mathf.Clamp(t_len, font_trans[2].min, font_trans[2].max))
        {
            rect.localScale = new Vector3(font_trans[2].scale, font_trans[2].scale, 1);
            return;
        }
    }

}
