/*
 * Loads assets from Resources. Load caches by path when asked. A misc map keeps assets under Misc/
 * by name, and Awake preloads every ZCResName except None. After its Start, and after each scene
 * load, it fires ResourceLoaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResourceLoader : MonoBehaviour {
    public const string MISC_FOLDER = "Misc/";

    static ResourceLoader ins;
    public static ResourceLoader Ins { get { return ins; } }

    Dictionary<string, Object> cachedResources = new Dictionary<string, Object>();
    Dictionary<string, Object> miscResources = new Dictionary<string, Object>();
    bool firedResourceLoaded;

    void Awake() {
        // A second instance returns without loading or subscribing, and the first one stays Ins.
        if (ins != null && ins != this) {
            return;
        }
        ins = this;
        foreach (Constants.ZCResName resName in System.Enum.GetValues(typeof(Constants.ZCResName))) {
            if (resName != Constants.ZCResName.None) {
                LoadMiscResource(resName.ToString());
            }
        }
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Start() {
        // Start fires only if a sceneLoaded callback has not fired already, so the event goes out
        // at least once.
        if (ins == this && !firedResourceLoaded) {
            FireResourceLoaded();
        }
    }

    void OnDestroy() {
        if (ins == this) {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        FireResourceLoaded();
    }

    //the listeners make the pools of the misc resources for the scene that has just been loaded
    void FireResourceLoaded() {
        firedResourceLoaded = true;
        EventManager.fire(Constants.ZCEvent.ResourceLoaded.ToString(), null, false);
    }

    public T Load<T>(string path, bool cache = false) where T : Object {
        Object res;
        // A cached object of another type is passed over, and the path is loaded again.
        if (cache && cachedResources.TryGetValue(path, out res) && res is T) {
            return (T)res;
        }
        T loaded = Resources.Load<T>(path);
        if (cache && loaded != null) {
            cachedResources[path] = loaded;
        }
        return loaded;
    }

    public Object GetMiscResource(string resName) {
        Object res;
        if (miscResources.TryGetValue(resName, out res)) {
            return res;
        }
        return LoadMiscResource(resName);
    }

    Object LoadMiscResource(string resName) {
        Object res = Resources.Load(MISC_FOLDER + resName);
        // A missing asset is not stored, so each later GetMiscResource call tries Resources.Load
        // again.
        if (res != null) {
            miscResources[resName] = res;
        }
        return res;
    }
}
