/*
 * Scene-level singleton for ambience. It hides barrel props and sometimes shows one, stops music
 * on mission success, and picks a music track by scene name. PlayHorrorSound and BlinkStreetLight
 * each schedule their own next call through Invoker.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Director : MonoBehaviour {
    static Director ins;
    public static Director Ins {
        get { return ins; }
    }
    public GameObject streetLightBub;
    public GameObject lightBob;
    public Transform barrelsContainer;

    private void Awake() {
        // Sets the static instance to this component; a later Director's Awake overwrites it.
        ins = GetComponent<Director>();
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnMissionSuccess.ToString(), OnMissionSuccess);
        if (barrelsContainer != null) {
            foreach (Transform t in barrelsContainer) {
                t.gameObject.SetActive(false);
            }
        }
        // Integer Random.Range excludes the upper bound, so this goes on only when it draws 4 out
        // of 0 to 4, one time in five.
        if (Random.Range(0, 5) != 4)
            return;
        if (barrelsContainer != null) {
            int i = Random.Range(0, barrelsContainer.childCount);
            barrelsContainer.GetChild(i).gameObject.SetActive(true);
        }
    }
    private void OnMissionSuccess(object data) {
        SoundPlayer.Ins.StopMusic();
    }
    private void OnDestroy() {
        // Unregisters on destroy so the static EventManager list no longer holds this handler.
        EventManager.removeListener(Constants.ZCEvent.OnMissionSuccess.ToString(), OnMissionSuccess);
    }

    public void Action() {
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name != "Menu") {
            if (scene.name.Contains("City")) {
                SoundPlayer.Ins.TransitionToMusic(Constants.ZCSound.HorrorTheme1.ToString());
            }
            else if (scene.name == "Hospital" || scene.name == "Subway") {
                SoundPlayer.Ins.TransitionToMusic(Constants.ZCSound.HorrorTheme2.ToString());
            }
        }
    }

    void PlayHorrorSound() {
        if (SceneManager.GetActiveScene().name == "Menu")
            return;
        SoundPlayer.Ins.playSound(Constants.ZCSound.HorrorSound1.ToString());
        // Reschedules itself every 7 to 20 seconds; the Menu check above ends the loop once that
        // scene is active.
        Invoker.invoke(() => {
            PlayHorrorSound();
        }, Random.Range(7f, 20f));
    }

    void BlinkStreetLight() {
        if (SceneManager.GetActiveScene().name != "City") {
            return;
        }
        // Makes 3 to 5 blinks, each turning both lights off for 0.2 seconds at a random moment 0.5
        // to 1 second from now, so blinks can overlap.
        int rd = Random.Range(3, 6);
        for (int i = 0; i < rd; i++) {
            float t = Random.Range(0.5f, 1);
            Invoker.invoke(() => {
                streetLightBub.SetActive(false);
                lightBob.SetActive(false);
                Invoker.invoke(() => {
                    streetLightBub.SetActive(true);
                    lightBob.SetActive(true);
                }, 0.2f);
            }, t);
        }
        Invoker.invoke(() => {
            BlinkStreetLight();
        }, Random.Range(4f, 8f));
    }
}
