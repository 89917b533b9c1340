/*
 * Holds display text with optional parameters; only the params constructor sets isComplex. A
 * single-string call picks the plain constructor, leaving txtParams null, and the copy constructor
 * shares the source's array.
 */
using UnityEngine;

[System.Serializable]
public class LanString
{
	public bool isComplex;
	public string txt;
	public string []txtParams; 

	public LanString(string txt, params string[] complexParams) 
	{
		this.isComplex = true;
		this.txtParams = complexParams;
		this.txt = txt;
	}

	public LanString(LanString another) 
	{
		this.isComplex = another.isComplex;
		this.txt = another.txt;
		this.txtParams = another.txtParams;
	}

	public LanString(string txt)
	{
		this.isComplex = false;
		this.txt = txt;
	}

	public bool IsComplex ()
	{
		return isComplex;
	}

	public string GetTxt()
	{
		return txt;
	}

	public string[] GetParams ()
	{
		return txtParams;
	}
}
