/*
 * Shop tile for one gun, showing its image, name and status ribbon. A click fires
 * UI_Click_GunInShop with this tile's gun index so a listener can tell which gun was picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunInShop : MonoBehaviour {
	public Image img;
	public Image selected;
	public Transform redRibbon;
	public Transform greyRibbon;

	public CText gunName;

	private int gunIdx;
	private string strGunName;
	void Start()
	{
		GetComponent<Button> ().onClick.AddListener (() => {
			EventManager.fire(Constants.ZCEvent.UI_Click_GunInShop.ToString(),gunIdx);
		});
	}
	public void SetSelected(bool select){
		selected.gameObject.SetActive (select);
	}
	public void SetInfo(string gunName, Sprite sprite,int gunIdx,bool owned,bool equiped){
		strGunName = gunName;
		SetStatus (owned, equiped);
		img.sprite = sprite;
		// The index is stored here so that later clicks report the gun set by the latest SetInfo
		// call.
		this.gunIdx = gunIdx;
		this.gunName.SetText(gunName, false);
	}
	public string GetGunName(){
		return strGunName;
	}
	internal void SetStatus (bool owned, bool equiped)
	{
		// Both ribbons are hidden first: an equipped gun shows red, even if it is also owned, an
		// owned gun shows grey, and any other gun shows none.
		redRibbon.gameObject.SetActive (false);
		greyRibbon.gameObject.SetActive (false);
		if (equiped) {
			redRibbon.gameObject.SetActive (true);
		} else if (owned) {
			greyRibbon.gameObject.SetActive (true);
		}
	}
}
