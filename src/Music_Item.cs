/*
 * One row in the music list: it shows a file name and, when tapped, passes its path and marker
 * position to Media_Android.Select.
 */
using UnityEngine;
using UnityEngine.UI;

public class Music_Item : MonoBehaviour
{
    private Button btn;
    private Text txt;

    private string path;

    void Awake()
    {
        btn = GetComponent<Button>();
        // The label is taken from the first Text found under the button.
        txt = btn.GetComponentInChildren<Text>();
    }

    public void Init(string _path, string _name, Media_Android media)
    {
        path = _path;
        txt.text = _name;
        
        Set_Listener(media);
    }

    public string Get_Pat()
    {
        return path;
    }
    
    private void Set_Listener(Media_Android media)
    {
        btn.onClick.AddListener(() =>
        {
            // Child 1 of the row gives the point where the selection marker is placed.
            media.Select(path, transform, transform.GetChild(1).position);
        });
    }

    void OnDestroy()
    {
        // Clears the click handler so it no longer refers to the list.
        btn.onClick.RemoveAllListeners();
    }
}
