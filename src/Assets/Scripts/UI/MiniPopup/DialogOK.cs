/*
 * Simple message popup: SetText shows translated text, optionally formatted with parameters, and
 * OK runs an optional callback before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogOK : MonoBehaviour
{
	public CText desc;
	public Button btnOK;
	private System.Action actionClickOK;

	void Start ()
	{
		btnOK.onClick.AddListener (() => {
			if (actionClickOK != null) {
				actionClickOK ();
			}
			Destroy (gameObject);
		});
	}

	public void SetText (string text)
	{
		// This overload always translates the text as a key.
		desc.SetText(text, true);
	}

    public void SetText(string text, params string[] pars)
    {
        desc.SetText(text, pars);
    }

    public void SetOKAction(System.Action action)
	{
		this.actionClickOK = action;
	}
}
