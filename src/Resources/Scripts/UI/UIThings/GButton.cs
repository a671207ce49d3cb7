/*
 * Shows the normal child while released and the pressed child while held. It does this by hooking
 * into a HoldDownableButton on the same object, which must be present when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GButton : MonoBehaviour {
    public Transform normal;
    public Transform pressed;
    Button btn;
    HoldDownableButton holdDownableBtn;
    void Start() {
        holdDownableBtn = GetComponent<HoldDownableButton>();
        holdDownableBtn.AddHoldDownAction(() => {
            normal.gameObject.SetActive(false);
            pressed.gameObject.SetActive(true);
        });
        holdDownableBtn.AddReleaseAction(() => {
            normal.gameObject.SetActive(true);
            pressed.gameObject.SetActive(false);
        });
        normal.gameObject.SetActive(true);
        pressed.gameObject.SetActive(false);
    }
}
