/*
 * Full-screen charge offer popup. Start stretches both canvases to fill their parents and spins a
 * display object forever. Cancel moves on to the next queued popup, while Charge Now opens the
 * gold store without firing NextPopup.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogFirstTimeCharge : MonoBehaviour
{
	public RectTransform canvas2D;
	public RectTransform canvas3D;
    public Transform rotationObject;

	public Button btnCancel;
	public Button btnChargeNow;

	void Start ()
	{
		// Zero offsets with anchors from 0 to 1 make the rect fill its parent exactly.
		canvas2D.anchorMin = Vector2.zero;
		canvas2D.anchorMax = Vector2.one;
		canvas2D.offsetMin = Vector2.zero;
		canvas2D.offsetMax = Vector2.zero;

		canvas3D.anchorMin = Vector2.zero;
		canvas3D.anchorMax = Vector2.one;
		canvas3D.offsetMin = Vector2.zero;
		canvas3D.offsetMax = Vector2.zero;

        // One full turn about the local up axis every 40 seconds; a loop count of -1 repeats
        // without end.
        LeanTween.rotateAroundLocal(rotationObject.gameObject,Vector3.up,360,40).setLoopCount(-1);

		this.btnCancel.onClick.AddListener (() => {
			EventManager.fire(Constants.ZCEvent.NextPopup.ToString(), null);
			Destroy (gameObject);
		});

		this.btnChargeNow.onClick.AddListener (() => {
			EventManager.fire (Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold", false);
			Destroy (gameObject);
		});
	}
}
