/*
 * Lists audio files from device storage in a scrolling list and plays the one the user taps as the
 * game music. Open clears the old rows and starts INIT, which scans the folder and creates one
 * Music_Item per file that is large enough. A tap comes back through Select, which moves the
 * selection marker and loads the file in DownloadMusic, which then passes it to the music
 * controller. Hide clears the list, and only when a track was loaded does it use up one music pick
 * and raise OnComplete with the track name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;

public class Media_Android : MonoBehaviour
{    
    [SerializeField]private GameObject loading, child;
    
    private Music_Controller music_control;

    [Space(10)]
    [SerializeField]private float item_height;
    [SerializeField]private float offset;
    
    [Space(10)]
    [SerializeField]private RectTransform content, selection;

    [Space(10)]
    [SerializeField]private GameObject item_prefab;

    /// <summary>
    /// Stays "_Original" until a track is selected; OnComplete passes it to listeners.
    /// </summary>
    [HideInInspector]public string track_name;
    
    private List<Music_Item> items;
    private string musicDir;
    /// <summary>
    /// Set only after a file has fully loaded and cleared in Hide, so closing the list without
    /// choosing uses up no pick.
    /// </summary>
    private bool song_choosed;
    private string[] extensions = new string[] {".mp3", ".wav", ".ogg", };
    
    public event OnCompleteEvent OnComplete;
    #region delegates

    public delegate void OnCompleteEvent(string str);

    #endregion
    
    void Start()
    {
        // Depends on a scene object named "_Music_Controller_"; Find returns null if it is
        // missing.
        music_control = GameObject.Find("_Music_Controller_").GetComponent<Music_Controller>();
        // Empty off Android or when the native call fails; see GetAndroidExternalFilesDir.
        musicDir = GetAndroidExternalFilesDir();
        string _dir = "Android/data/com.jalrotra.Neogen/files";
        musicDir = musicDir.TrimEnd(_dir.ToCharArray());

        track_name = "_Original";
                
        items = new List<Music_Item>();
    }

    public void Open()
    {
        // Clears rows from an earlier opening so the list is not built twice.
        Remove();
        StartCoroutine(INIT());
        child.SetActive(true);
    }
    
    public void Hide()
    {
        Remove();
        child.GetComponent<UI_elem_tween>().Hide();
        if (song_choosed)
        {
            _Settings.Count_Music();
            OnComplete?.Invoke(track_name);
            song_choosed = false;
        }
    }
    
    IEnumerator INIT()
    {
        int count = 0;
        List<int> indexes = new List<int>();
        
        loading.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        
        var filepaths = Directory.GetFiles(musicDir, "*.*", SearchOption.AllDirectories)
            .Where(f => extensions.Contains(new FileInfo(f).Extension.ToLower())).ToArray();

        for (int i = 0; i < filepaths.Length; i++) 
        {
            FileInfo fi = new FileInfo(filepaths[i]);            
            // Files of 500000 bytes or less are skipped; only their indexes into filepaths are
            // kept for the loop below.
            if (fi.Length <= 500000) continue; //CHECK MUSIC SIZE
            
            indexes.Add(i);
            count++;
        }

        // Each row takes item_height plus offset. With 3 files, height 100 and offset 10, the
        // content is 330 high.
        content.sizeDelta = new Vector2(0, count * (item_height + offset));
        
        for (int i = 0; i < indexes.Count; i++) 
        {
            GameObject go_item = Instantiate(item_prefab);
            go_item.transform.SetParent(content.transform);
            var rect = go_item.GetComponent<RectTransform>();
            // Rows are placed from the bottom edge of the content up. In the 330 example they sit
            // at -165, -55 and 55.
            rect.anchoredPosition3D = new Vector3(0, i * (item_height + offset) - content.sizeDelta.y / 2, 0);
            rect.localScale = Vector3.one;
            rect.localEulerAngles = Vector3.zero;

            FileInfo fi = new FileInfo(filepaths[indexes[i]]);
            var mi = go_item.GetComponent<Music_Item>();
            
            string _name = fi.Name;
            // Removes the extension from the shown name, so "song.mp3" becomes "song".
            _name = _name.Substring(0, _name.Length - fi.Extension.Length);
            mi.Init(fi.FullName, _name, this);
            items.Add(mi);
        }
        
        loading.SetActive(false);
    }

    private void Remove()
    {
        // Select can make the marker a child of a row, and destroying a row destroys its children
        // too, so the marker is moved back to the content first.
        selection.SetParent(content);
        for (int i = 0; i < items.Count; i++)
        {
            Destroy(items[i].gameObject);
        }
        items.Clear();
    }
    
    public void Select(string path, Transform tr, Vector3 point)
    {
        // Attaching the marker to the tapped row makes it scroll with that row.
        selection.SetParent(tr);
        selection.position = point;

        FileInfo fi = new FileInfo(path);
        string _name_ = fi.Name;
        track_name = _name_.Substring(0, _name_.Length - fi.Extension.Length);

        StartCoroutine(DownloadMusic(path));
    }

    IEnumerator DownloadMusic(string path)
    {
        WWW audioLoader = new WWW("file://" + path);

        loading.SetActive(true);

        // Polls once per frame until the file has loaded, while the loading indicator is shown.
        while (!audioLoader.isDone)
        {
            yield return null;
        }
        
        loading.SetActive(false);
        
        song_choosed = true;
        // The track is sent as a one-clip list that loops with a 7 second cross-fade.
        music_control.Play_Music(new[] { audioLoader.audioClip }, 7);
        // Sound effects played through _Play from now on are scaled to 0.75 of their requested
        // volume.
        Audio_Manager.volume_factor = 0.75f;
        Analytics_Manager.CountMusic();
    }
    
    string GetAndroidExternalFilesDir()
    {
        // Returned unchanged, so the result is an empty string off Android or when the Java call
        // throws.
        string path = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                using (AndroidJavaObject getFilesDir = jo.Call<AndroidJavaObject>("getExternalFilesDir", null))
                {
                    path = getFilesDir.Call<string>("getAbsolutePath");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("Error fetching native Android external storage dir: " + e.Message);
            }
        }
        
        return path;
    }

    #region Permissions

    public bool Check_Permision()
    {
        // Returns the state at the moment of the call; when permission is missing it sends a
        // request and returns false, so callers must check again afterwards.
        bool granted = PermissionsManager.IsPermissionGranted(AN_Permission.READ_EXTERNAL_STORAGE);
        if (!granted)
        {
            PermissionsManager.Instance.RequestPermissions(new[] { AN_Permission.READ_EXTERNAL_STORAGE });
        }

        return granted;
    }
    
    #endregion
}
