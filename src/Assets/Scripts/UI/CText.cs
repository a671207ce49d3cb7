/*
 * Shows localized text on the Text component on the same object. Start applies a font in a later
 * frame and, if autoTranslate is set, uses the component's starting text as a key. The SetText
 * overloads record the key and any format parameters so InvalidText can translate the text again
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

public class CText : MonoBehaviour
{
	private string originalKey = string.Empty;
	public bool autoTranslate;
	private Text text;
	private string[] pars;

	/// <summary>
	/// Looks the component up once and caches it; OnDestroy clears the cache.
	/// </summary>
	private Text _GetText ()
	{
		if (text == null) {
			text = GetComponent<Text> ();
		}
		return text;
	}

	void OnDestroy ()
	{
		text = null;
	}

	// Use this for initialization
	void Start ()
	{
		Invoker.invokeLaterFrame (delegate {
			_GetText ().font = ResourceLoader.Ins.GetMiscResource (Constants.ZCResName.Font_GoThic.ToString ()) as Font;
		});
		if (autoTranslate) {
			// The text typed into the component in the editor acts as the translation key.
			originalKey = _GetText ().text;
			SetText (originalKey, true);
		}
	}

	private void OnResourceLoaded (object data)
	{
		_GetText ().font = ResourceLoader.Ins.GetMiscResource (Constants.ZCResName.Font_Common.ToString ()) as Font;
	}

	public void SetText (string key, bool needToTranslate = true)
	{
		string lanString = key;
		if (needToTranslate) {
			// Only translated calls update originalKey, so a literal SetText(..., false) leaves
			// InvalidText re-translating the previous key; the key is stored before Trim, keeping
			// its whitespace.
			originalKey = key;
			key = key.Trim ();
			lanString = Language.Ins.Translate (key);
		}
		_GetText ().text = lanString;
	}

	public void SetText (string key, params string[] pars)
	{
		originalKey = key;
		// Kept until the next params call, so once set, InvalidText always takes the formatted
		// path.
		this.pars = pars;
		if (pars.Length == 0) {
			SetText (key, true);
		} else {
			key = key.Trim ();
			var lanString = Language.Ins.Translate (key);
			// Example: key "Day {0}" with pars ["3"] is translated first, then formatted, giving
			// "Day 3" if the translation keeps the placeholder.
			_GetText ().text = string.Format (lanString, pars);
		}
	}

	public void SetText (LanString lanStr, bool needToTrans = true)
	{
		if (lanStr.IsComplex ()) {
			SetText (lanStr.GetTxt (), lanStr.GetParams ());
		} else {
			SetText (lanStr.GetTxt (), needToTrans);
		}
	}

	public void InvalidText ()
	{
		if (pars == null) {
			SetText (originalKey, true);
		} else {
			SetText (originalKey, pars);
		}
	}

	public string GetText ()
	{
		return _GetText ().text;
	}

	public Text GetTextComp ()
	{
		return _GetText ();
	}
}
