/*
 * Shared static UI helpers: text labels for game enums, player head-icon loading, graying and
 * enabling widgets, seat ordering, scene and prefab loading, reflection-based binding of child
 * objects to fields, and pointer-event listener components. Head icons pass through an in-memory
 * sprite cache keyed by file path, a jpg store under the persistent data path, and a download
 * coroutine that fills both. Scene changes also adjust Network.Instance.heard_time and, for login,
 * tear down the connection. Each listener helper attaches a new small MonoBehaviour holding its
 * own action list.
 */
using GameNetwork;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class UGUIUtils
{
    static Material materialGray = null;
    /// <summary>
    /// This is the shared gray material used by SetGray. If Resources.Load finds nothing, the field
    /// stays null and the load is retried on the next access, and images get the default material.
    /// </summary>
    static Material MaterialGray
    {
        get
        {
            if (materialGray == null)
            {
                materialGray = Load<Material>("Materials/Gray");
            }
            return materialGray;
        }
    }

    /// <summary>
    /// Picks which recharge panel opens from the last known server state: RechargePanel under
    /// ServerState_IOS_Verify, DiamondRechargePanel otherwise.
    /// </summary>
    public static void OpenGameStore(Transform parent)
    {
        if (RootData.CurServerState == ServerState.ServerState_IOS_Verify)
        {
            RechargePanel.Open(parent);
        }
        else
        {
            DiamondRechargePanel.Open(parent);
        }
    }

    /// <summary>
    /// Maps a numeric room state to a rich-text label coloured by state. Values outside the four
    /// listed states fall through to a fixed fallback string.
    /// </summary>
    public static string GetRoomStateNameByType(uint type)
    {
        switch((Room_State)type)
        {
            case Room_State.Room_State_Close:
                return "<color=grey>已关闭</color>";
            case Room_State.Room_State_Not_Empty:
                return "<color=red>有人</color>";
            case Room_State.Room_State_Created:
                return "<color=green>等待</color>";
            case Room_State.Room_State_Used:
                return "<color=red>使用中</color>";
            default:
                return "未知类型";
        }
    }

    /// <summary>
    /// Only the RedThree game type has a name; any other value returns the fallback string.
    /// </summary>
    public static string GetGameNameByType(uint type)
    {
        switch ((Game_Type)type)
        {
            case Game_Type.Game_Type_RedThree:
                return "捉红三";
        }
        return "未知类型";
    }

    /// <summary>
    /// Diamond and money props are named; any other prop type returns the fallback string.
    /// </summary>
    public static string GetPropNameByType(uint type)
    {
        switch ((PropType)type)
        {
            case PropType.PropType_Diamond:
                return "钻石";
            case PropType.PropType_Money:
                return "金币";
        }
        return "未知道具类型";
    }

    public static string GetNickNameByGender(string nickName, byte gender)
    {
        // Gender 2 gets one colour tag, and every other value, including 0, gets the other.
        if (gender == 2)
        {
            return "<color=#ff00bb>" + nickName + "</color>";
        }
        return "<color=#ff8400>" + nickName + "</color>";
    }

    public static string GetRankStr(int rank)
    {
        // rank indexes this six-entry table, so only 0 to 5 are valid; any other value throws
        // IndexOutOfRangeException. Rank 0 picks the first entry.
        string[] values = new string[] { "大", "二", "三", "四", "五", "六" };
        return values[rank] + "朝";
    }

    /// <summary>
    /// This coroutine waits for end of frame and renders mCamera once into a temporary
    /// RenderTexture of the rect's size. It reads the pixels back through RenderTexture.active,
    /// then restores the camera target and active texture before destroying the temporaries. That
    /// restore lets the camera keep rendering normally afterwards. The callback receives JPG bytes
    /// and is skipped when null.
    /// </summary>
    public static IEnumerator CaptureByCamera(Camera mCamera, Rect mRect, Action<byte[]> callback)
    {
        yield return new WaitForEndOfFrame();
        RenderTexture mRender = new RenderTexture((int)mRect.width, (int)mRect.height, 0);
        mCamera.targetTexture = mRender;
        mCamera.Render();
        RenderTexture.active = mRender;
        Texture2D mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
        mTexture.ReadPixels(mRect, 0, 0);
        mTexture.Apply();
        mCamera.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(mRender);
        byte[] bytes = mTexture.EncodeToJPG();
        UnityEngine.Object.Destroy(mTexture);
        if (callback != null)
        {
            callback(bytes);
        }
    }

    /// <summary>
    /// Downloaded icons live at persistentDataPath/PlayerIcon/&lt;roleId&gt;.jpg, and that full
    /// path is also the key of SpriteCachDic.
    /// </summary>
    static string PlayerHeadIconDirePath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + "PlayerIcon";
    static string PlayerHeadIconPath = PlayerHeadIconDirePath + Path.AltDirectorySeparatorChar + "{0}.jpg";
    static Dictionary<string, Sprite> SpriteCachDic = new Dictionary<string, Sprite>();
    /// <summary>
    /// Returns the cached sprite for the role; otherwise loads the jpg from disk, caches it and
    /// returns it, or returns null when no file exists. The 1x1 DXT1 texture is only a starting
    /// object, because LoadImage replaces its size and format with the decoded image's.
    /// </summary>
    static Sprite GetPlayerIconByID(string role_id)
    {
        var path = string.Format(PlayerHeadIconPath, role_id);
        if (SpriteCachDic.ContainsKey(path))
        {
            return SpriteCachDic[path];
        }
        if (File.Exists(path))
        {
            Texture2D texture = new Texture2D(1, 1, TextureFormat.DXT1, false);
            FileStream file = File.OpenRead(path);
            byte[] btdata = new byte[file.Length];
            file.Read(btdata, 0, (int)file.Length);
            file.Flush();
            file.Close();
            texture.LoadImage(btdata);
            SpriteCachDic[path] = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.one * 0.5f);
            return SpriteCachDic[path];
        }
        return null;
    }

    /// <summary>
    /// Lookup order is memory cache or disk file first. Next comes the bundled gender icon when url
    /// is empty or "default", and otherwise a download. The bundled-icon branch stores nothing, so
    /// the same lookup repeats on later calls.
    /// </summary>
    static IEnumerator DownLoadPlayerIconByUrl(string role_id, string url, byte gender, Action<Sprite> callback)
    {
        var sp = GetPlayerIconByID(role_id);
        if(sp != null)
        {
            if (callback != null)
            {
                callback(sp);
            }
            yield break;
        }

        if (string.IsNullOrEmpty(url) || url.Equals("default"))
        {
            if (callback != null)
            {
                callback(Load<Sprite>("Image/Common/PlayerIcon/" + (gender == 1 ? "n" : "v")));
            }
        }
        else
        {
            WWW www = new WWW(url);
            // Yielding the WWW suspends the coroutine until the download finishes or fails.
            yield return www;
            if (!Directory.Exists(PlayerHeadIconDirePath))
            {
                Directory.CreateDirectory(PlayerHeadIconDirePath);
            }
            var path = string.Format(PlayerHeadIconPath, role_id);
            if (string.IsNullOrEmpty(www.error))
            {
                // Each read of www.texture makes a new texture, so it is read once.
                Texture2D texture = www.texture;
                sp = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.one * 0.5f);
                // A successful download is cached in memory and written to the same path
                // GetPlayerIconByID reads, so later calls for this role skip the network.
                SpriteCachDic[path] = sp;
                FileStream file = new FileStream(path, FileMode.Create);
                file.Write(www.bytes, 0, www.bytes.Length);
                file.Flush();
                file.Close();
            }
            else
            {
                // On a download error the bundled gender icon is used but neither cached nor
                // saved, so the next request tries the url again.
                sp = Load<Sprite>("Image/Common/PlayerIcon/" + (gender == 1 ? "n" : "v"));
            }
            www.Dispose();
            if (callback != null)
            {
                callback(sp);
            }
        }
    }

    public static void GetPlayerIcon(uint role_id, string url, byte gender, Action<Sprite> callback)
    {
        // The numeric role id becomes the string used both in the file name and in the cache key,
        // and the work runs as a coroutine through GenericHelp.StartCor.
        GenericHelp.StartCor(DownLoadPlayerIconByUrl(role_id.ToString(), url, gender, callback));
    }

    public static string GetSexByType(byte s)
    {
        // Uses the same gender-to-suffix rule as the icon paths: 1 gives "n", anything else gives
        // "v".
        return (s == 1) ? "n" : "v";
    }

    public static void SetGray(Image image, bool gray, bool include_childer = false, bool includeInactive = false)
    {
        // When gray is true the shared gray material is applied; when false the material is
        // cleared back to the Image default.
        if (gray)
        {
            image.material = MaterialGray;
        }else
        {
            image.material = null;
        }

        if (include_childer)
        {
            // GetComponentsInChildren also returns the root Image itself, and includeInactive
            // decides whether images on inactive children change too.
            var childers = image.rectTransform.GetComponentsInChildren<Image>(includeInactive);
            if(childers != null && childers.Length > 0)
            {
                foreach(var childer in childers)
                {
                    childer.material = gray ? MaterialGray : null;
                }
            }
        }
    }

    public static void SetGray(GameObject image, bool gray, bool include_childer = false, bool includeInactive = false)
    {
        // Does nothing when the object has no Image.
        var image_child = image.GetComponent<Image>();
        if(image_child != null)
        {
            SetGray(image_child, gray, include_childer, includeInactive);
        }
    }

    public static void SetButtonInterable(GameObject btn_obj, bool interactable)
    {
        // Silently ignores objects without a Button.
        var btn_comp = btn_obj.GetComponent<Button>();
        if (btn_comp != null)
        {
            SetButtonInterable(btn_comp, interactable);
        }
    }

    public static void SetButtonInterable(Button btn, bool interactable)
    {
        btn.interactable = interactable;
    }

    public static List<GameObject> SortByGamePos(byte myGmaePos, List<GameObject> uiPos)
    {
        // Returns a rotated copy and leaves uiPos unchanged. Each pass moves the first element to
        // the end, Count − myGmaePos times, which places the original first entry at index
        // myGmaePos. For example, [A,B,C,D] with 1 gives [D,A,B,C] after three passes. A value of
        // 0 or Count keeps the order, and a value above Count runs no passes.
        List<GameObject> new_list = new List<GameObject>(uiPos);
        for (int i = 0; i < (new_list.Count - myGmaePos); i++)
        {
            var first = new_list[0];
            new_list.Add(first);
            new_list.RemoveAt(0);
        }
        return new_list;
    }

    #region Room

    public static void LoadRoom(string room_name, Transform parent = null)
    {
        // Room prefabs are looked up under Resources at Prefab/Play/, and the new instance is not
        // returned to the caller.
        LoadPrefab("Prefab/Play/" + room_name, parent);
    }

    #endregion

    public static void LoadScene(Scene scene)
    {
        var strScene = string.Empty;
        // Each target scene sets heard_time: 7 for login and main, 2 for play. Going to login also
        // clears room data, stops the network check, closes the connection and stops background
        // music before loading.
        switch (scene)
        {
            case Scene.SCENE_LOGIN:
                PlayerInfo.roomData.ClearRoomData();
                FirstNetWorkConnect.Instance.StartCheckNetwork(false);
                Network.Instance.Close();
                AudioController.StopBGMSound();
                Network.Instance.heard_time = 7f;
                strScene = "Login";
                break;
            case Scene.SCENE_MAIN:
                Network.Instance.heard_time = 7f;
                strScene = "Main";
                break;
            case Scene.SCENE_PLAY:
                Network.Instance.heard_time = 2f;
                strScene = "Play";
                break;
        }

        // Unused assets are unloaded and a garbage collection is forced before every switch made
        // through this overload.
        Resources.UnloadUnusedAssets();
        GC.Collect();

        SceneManager.LoadScene(strScene);
    }

    public static void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
    }

    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        // Thin wrapper over Resources.Load that returns null when nothing exists at path.
        return Resources.Load<T>(path);
    }

    public static GameObject LoadPrefab(string path, Transform Parent = null)
    {
        var prefab = Load<GameObject>(path);
        if (prefab != null)
        {
            // worldPositionStays is false, so the instance keeps the prefab's local layout
            // relative to Parent.
            return GameObject.Instantiate(prefab, Parent, false);
        }
        return null;
    }

    public static T LoadPrefab<T>(string path, Transform Parent = null) where T : MonoBehaviour
    {
        // A missing prefab makes LoadPrefab return null, and calling GetComponent on that null
        // reference throws.
        return LoadPrefab(path, Parent).GetComponent<T>();
    }

    // 动态绑定UI物体
    public static void Attach(GameObject model, object obj)
    {
        // Every instance field of obj, public or non-public, is matched by exact name against
        // descendants of model. It is filled according to the simple name of its type. Fields with
        // no same-named child, or with a type not listed below, keep their current values.
        FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        Dictionary<string, Transform> childs = new Dictionary<string, Transform>();
        FindChild(model.transform, childs);
        foreach (FieldInfo fieldInfo in fields)
        {
            // Each field is guarded separately, so an exception from one assignment is swallowed
            // and binding continues with the next field.
            try
            {
                if (childs.ContainsKey(fieldInfo.Name))
                {
                    Transform childTran = childs[fieldInfo.Name];
                    switch (fieldInfo.FieldType.Name)
                    {
                        case "Transform":
                            fieldInfo.SetValue(obj, childTran);
                            break;
                        case "GameObject":
                            fieldInfo.SetValue(obj, childTran.gameObject);
                            break;
                        case "Text":
                            // For component types, the field receives whatever GetComponent
                            // returns, which is null when the child lacks that component.
                            fieldInfo.SetValue(obj, childTran.GetComponent<Text>());
                            break;
                        case "Image":
                            fieldInfo.SetValue(obj, childTran.GetComponent<Image>());
                            break;
                        case "Button":
                            fieldInfo.SetValue(obj, childTran.GetComponent<Button>());
                            break;
                        case "RawImage":
                            fieldInfo.SetValue(obj, childTran.GetComponent<RawImage>());
                            break;
                        case "Toggle":
                            fieldInfo.SetValue(obj, childTran.GetComponent<Toggle>());
                            break;
                        case "Slider":
                            fieldInfo.SetValue(obj, childTran.GetComponent<Slider>());
                            break;
                        case "ScrollRect":
                            fieldInfo.SetValue(obj, childTran.GetComponent<ScrollRect>());
                            break;
                        case "InputField":
                            fieldInfo.SetValue(obj, childTran.GetComponent<InputField>());
                            break;
                        case "Dropdown":
                            fieldInfo.SetValue(obj, childTran.GetComponent<Dropdown>());
                            break;
                        case "ToggleGroup":
                            fieldInfo.SetValue(obj, childTran.GetComponent<ToggleGroup>());
                            break;
                        case "Animator":
                            fieldInfo.SetValue(obj, childTran.GetComponent<Animator>());
                            break;
                        case "Animation":
                            fieldInfo.SetValue(obj, childTran.GetComponent<Animation>());
                            break;
                    }
                }
            }
            catch (Exception) { }
        }
    }

    //获取所有子物体
    public static void FindChild(Transform model, Dictionary<string, Transform> childs_dic)
    {
        // Walks all descendants depth-first and records a child only after its subtree. When names
        // repeat, a parent overwrites a same-named descendant and a later sibling overwrites an
        // earlier one. model itself is never added.
        for (int i = 0; i < model.childCount; i++)
        {
            Transform child = model.GetChild(i);
            if (child.childCount > 0)
            {
                FindChild(child, childs_dic);
            }

            childs_dic[child.name] = child;
        }
    }

    public static void SetObjClickEnable(GameObject obj, bool enabled)
    {
        // Toggles only the first PointClick on obj. The EventSystem skips disabled behaviours, so
        // that component's listeners stop firing while it is disabled.
        obj.GetComponent<PointClick>().enabled = enabled;
    }

    public static void SetObjEnterEnable(GameObject obj, bool enabled)
    {
        obj.GetComponent<PointEnter>().enabled = enabled;
    }

    #region 事件绑定

    /// <summary>
    /// 添加到按钮点击事件中
    /// </summary>
    public static void AddListenClick(GameObject obj, Action action, bool playSound = true)
    {
        // Every call adds a new PointClick, so each listener gets its own component and sound
        // flag. Two calls with playSound true therefore play the click sound twice per click.
        obj.AddComponent<PointClick>().AddListenClick(action, playSound);
    }

    public static void AddListenEnter(GameObject obj, Action action)
    {
        // Enter, down and up listeners follow the same pattern, adding one new component per call.
        obj.AddComponent<PointEnter>().AddListenClick(action);
    }

    public static void AddListenPointDown(GameObject obj, Action action)
    {
        obj.AddComponent<PointDown>().AddListenClick(action);
    }

    public static void AddListenPointUp(GameObject obj, Action action)
    {
        obj.AddComponent<PointUp>().AddListenClick(action);
    }

    class PointClick : MonoBehaviour, IPointerClickHandler
    {
        List<Action> actions = new List<Action>();
        bool playSound = true;
        public void OnPointerClick(PointerEventData eventData)
        {
            // The click sound plays before any action runs, and actions run in the order they were
            // added.
            if(playSound)
            {
                AudioController.PlaySound(AudioClipPathManager.PNormalClick, 1f, false);
            }

            foreach(var action in actions)
            {
                action();
            }
        }

        public void AddListenClick(Action action, bool playSound = true)
        {
            if(action != null)
            {
                actions.Add(action);
            }
            // The sound flag is overwritten by each AddListenClick call on this component rather
            // than combined.
            this.playSound = playSound;
        }
    }

    class PointEnter : MonoBehaviour, IPointerEnterHandler
    {
        /// <summary>
        /// Same list-and-dispatch shape as PointClick but without sound, and its registration
        /// method is also named AddListenClick.
        /// </summary>
        List<Action> actions = new List<Action>();
        public void OnPointerEnter(PointerEventData eventData)
        {
            foreach (var action in actions)
            {
                action();
            }
        }

        public void AddListenClick(Action action)
        {
            if (action != null)
            {
                actions.Add(action);
            }
        }
    }

    class PointDown : MonoBehaviour, IPointerDownHandler
    {
        List<Action> actions = new List<Action>();
        /// <summary>
        /// Fires on press, which comes before the click event for the same pointer.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            foreach (var action in actions)
            {
                action();
            }
        }

        public void AddListenClick(Action action)
        {
            if (action != null)
            {
                actions.Add(action);
            }
        }
    }

    class PointUp : MonoBehaviour, IPointerUpHandler
    {
        List<Action> actions = new List<Action>();
        /// <summary>
        /// Fires on release, for any pointer that was pressed on this object.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            foreach (var action in actions)
            {
                action();
            }
        }

        public void AddListenClick(Action action)
        {
            if (action != null)
            {
                actions.Add(action);
            }
        }
    }

    #endregion
}
