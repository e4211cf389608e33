// Objects that both scenes hold: Canvas_ANDROID_MUSIC with Media_Android, the list of the device's own
// songs. Scene0.Build and Scene1.Build each call SceneShared.MediaCanvas.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class SceneShared
    {
        /// <summary>
        /// Builds Canvas_ANDROID_MUSIC: Media_Android with its loading spinner, the list panel `child`
        /// (UI_elem_tween; scroll/viewport/content holding the items and the selection marker) and the
        /// item prefab (Button, Music_Item, child 0 the name Text, child 1 the marker point). `close` is
        /// the panel's close button "media_close", for the menu's Main_Menu.media_close or the game's
        /// In_Game_Menu.close_media (both wire it in code).
        /// </summary>
        public static GameObject MediaCanvas(out Button close)
        {
            GameObject canvas = Kit.Obj("Canvas_ANDROID_MUSIC", null, true);
            Kit.Add<Canvas>(canvas);

            GameObject loading = Kit.Obj("loading", canvas.transform, true);
            Kit.Add<RawImage>(loading, "texture", new Texture2D(1, 1));
            loading.SetActive(false);

            GameObject child = Kit.Obj("child", canvas.transform, true);
            Kit.Add<Image>(child, "color", new Color(0, 0, 0, 0.85f));
            Kit.Add<UI_elem_tween>(child, "init_point", new Vector3(0, -2000, 0), "destination", Vector3.zero, "tween_time", 0.5f);
            Text title = Kit.Add<Text>(Kit.Obj("media_title", child.transform, new Vector3(0, 800, 0), true), "text", "CHOOSE A SONG");
            Kit.Add<Language_assistance>(title.gameObject, "_text", title, "id", "choose", "OnTextUpdate", new UnityEvent());
            Transform scroll = Kit.Obj("scroll", child.transform, true).transform;
            Transform viewport = Kit.Obj("viewport", scroll, true).transform;
            var content = (RectTransform)Kit.Obj("content", viewport, true).transform;
            var selection = (RectTransform)Kit.Obj("selection", content, true).transform;
            Kit.Add<RawImage>(selection.gameObject, "color", new Color(1, 1, 0, 1));

            GameObject closeObj = Kit.Obj("media_close", child.transform, new Vector3(0, -800, 0), true);
            close = Kit.Add<Button>(closeObj);
            Text closeText = Kit.Add<Text>(Kit.Obj("media_close_text", closeObj.transform, true), "text", "OK");
            Kit.Add<Language_assistance>(closeText.gameObject, "_text", closeText, "id", "ok", "OnTextUpdate", new UnityEvent());
            child.SetActive(false);

            GameObject item = Kit.Obj("item_prefab", null, true);
            ((RectTransform)item.transform).sizeDelta = new Vector2(900, 120);
            Kit.Add<Image>(item);
            Kit.Add<Button>(item);
            Kit.Add<Music_Item>(item);
            Kit.Add<Text>(Kit.Obj("name", item.transform, true), "text", "song");
            Kit.Obj("mark", item.transform, new Vector3(400, 0, 0), true);
            Kit.Prefab(item);

            Kit.Add<Media_Android>(canvas, "loading", loading, "child", child, "item_height", 120f, "offset", 10f,
                "content", content, "selection", selection, "item_prefab", item);
            return canvas;
        }
    }
}
