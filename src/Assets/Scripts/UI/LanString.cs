using System;
using UnityEngine;

// A text key (English text) with its format parameters, translated where it is shown (CText).
[Serializable]
public class LanString
{
	public string txt;
	[SerializeField]
	private string[] pars;

	public LanString(string txt, params string[] pars)
	{
		this.txt = txt;
		this.pars = pars;
	}

	public LanString(LanString other)
	{
		txt = other.txt;
		pars = other.pars == null ? null : (string[])other.pars.Clone();
	}

	public string GetTxt()
	{
		return txt;
	}

	public string[] GetParams()
	{
		return pars;
	}

	public bool IsComplex()
	{
		return pars != null && pars.Length > 0;
	}
}
