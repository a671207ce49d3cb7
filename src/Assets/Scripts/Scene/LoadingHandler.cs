/*
 * A loading overlay kept as a single instance. While active it shows a loading label, switches to
 * a tap prompt once any scene other than Menu reports loaded, and hides itself when TapToStart is
 * tapped, starting WalkerSpawner if one exists. Each activation shows one of two tips at random,
 * but after the first-time-play event the hand-gesture tip is forced once. ShowLoading() is the
 * call that activates it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class LoadingHandler : MonoBehaviour {
    bool firstTimePlay = false;

    public static LoadingHandler Ins = null;

    /// <summary>
    /// A later copy destroys its own object, so Ins stays the first instance.
    /// </summary>
    void Awake() {
        if (Ins == null) {
            Ins = GetComponent<LoadingHandler>();
        } else {
            Destroy(this.gameObject);
        }
    }

    void Start () {
        EventManager.registerIfNotRegister(Constants.ZCEvent.FirstTimePlay.ToString(), ShowLoadingForFirstTimePlay);
        Transform tapToStartImg = Utils.FindDeepChild(transform, "TapToStart");
        if (tapToStartImg != null)
        {
            tapToStartImg.GetComponent<Button>().onClick.AddListener(delegate()
            {
                if (WalkerSpawner.Ins != null) {
                    WalkerSpawner.Ins.Begin();    
                }
                gameObject.SetActive(false);
            });
        }


        EventManager.registerIfNotRegister(Constants.ZCEvent.OnSceneLoaded.ToString(), OnSceneLoaded);
        // Listeners are registered first, then the overlay hides until ShowLoading activates it.
        gameObject.SetActive(false);
	}

    void OnEnable() {
        ShowLoading(true);

        // Random.Range with int bounds excludes the maximum, so rd is 0 or 1 and picks which tip
        // shows.
        int rd = UnityEngine.Random.Range(0, 2);

        if (firstTimePlay) {
            firstTimePlay = false;
            rd = 1;
        }

        Utils.FindDeepChild(transform, "HandGesture").gameObject.SetActive(rd == 1); 
        Utils.FindDeepChild(transform, "ZombieSquad").gameObject.SetActive(rd == 0);
    }

    private void ShowLoading(bool isLoading)
    {
        Utils.FindDeepChild(transform, "TxtTouchAnyWhere").gameObject.SetActive(!isLoading);
        Utils.FindDeepChild(transform, "TxtLoading").gameObject.SetActive(isLoading);
    }

    void OnSceneLoaded(object data) {
        if (((Scene)data).name != "Menu") {
            ShowLoading(false);
        }
    }

    private void ShowLoadingForFirstTimePlay(object data) {
        firstTimePlay = true;
    }

    /// <summary>
    /// Removes both event listeners so the event system no longer calls into a destroyed object.
    /// </summary>
    void OnDestroy() {
        EventManager.removeListener(Constants.ZCEvent.OnSceneLoaded.ToString(), OnSceneLoaded);
        EventManager.removeListener(Constants.ZCEvent.FirstTimePlay.ToString(), ShowLoadingForFirstTimePlay);
    }

    internal void ShowLoading()
    {
        this.gameObject.SetActive(true);
    }
}
