/*
 * Yes/No dialog: Yes runs the action given to SetYesAction and then closes, and No only closes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DialogYesNo : MonoBehaviour {
	public CText desc;
	public Button btnYes;
	public Button btnNo;
    private Action actionYes;

	void Start()
	{
		btnYes.onClick.AddListener(delegate {
			if(actionYes != null){
				actionYes();
				Destroy(gameObject);
			}
		});
		btnNo.onClick.AddListener(delegate {
			Destroy(gameObject);
		});
	}
    public void SetText(LanString lanStr)
    {
		// The text is passed as a LanString straight to CText.
		desc.SetText(lanStr);
    }
    public void SetYesAction(Action action)
    {
        actionYes = action;
    }
}
