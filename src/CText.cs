/*
 * Wraps a UI Text so it can show either a literal string or a translated key, optionally formatted
 * with string parameters. The last key and parameters are kept so InvalidText can rebuild the
 * text. The font is swapped one frame after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CText : MonoBehaviour
{
    private Text text;
    private string[] pars;
    public bool autoTranslate;
    private string originalKey = string.Empty;

    Text _GetText(){
        if(text == null)
            text = GetComponent<Text>();
		return text;
    }

    void OnDestroy()
	{
		text = null;
	} 

    void Start()
    {
        Invoker.invokeLaterFrame(()=>{
            _GetText().font = ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Font_GoThic.ToString()) as Font;
        });

		if (autoTranslate) 
		{
            // The text typed into the component is used as the translation key.
            originalKey = _GetText().text;
			SetText(originalKey);
		}
    }

    void OnResourceLoaded(object data)
	{
        _GetText().font = ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Font_Common.ToString()) as Font;
    }

    public void SetText(string key,bool needToTranslate = true)
    {

		string value = key;
		// With needToTranslate false, the key is shown as is and originalKey and pars stay
		// unchanged. A later InvalidText therefore redraws the earlier key.
		if (needToTranslate)
		{
            originalKey = key;
            pars = null;

			key = key.Trim();
            //Try to translate the text, but also set the default to distinguish which text missing translation
            value = Language.Ins.Translate(key); 
		}
		_GetText().text = value;
            
    }

    //example 
    // "{0} and {1}, {0} is name, {1} is is gender,{1} is a boy
    public void SetText(string key,params string[] pars)
	{
        originalKey = key;
        this.pars = pars;
        // Without parameters this falls through to plain translation.
        if (pars.Length == 0)
		{
			SetText(key);
            return;
		}
        key = key.Trim();
        // Example: if Translate returns "{0} is a {1}" and pars are "X","Y", the label becomes "X
        // is a Y".
        string value = Language.Ins.Translate(key);
        _GetText().text = string.Format(value, pars);
	}

    public void SetText(LanString lanStr, bool needToTrans = true)
    {
        if (lanStr.IsComplex())
        {
            SetText(lanStr.GetTxt(), lanStr.GetParams());
        }
        else
        {
            SetText(lanStr.GetTxt(), needToTrans);
        }
    }

    /// <summary>
    /// Re-runs translation of the stored key, through the params overload when parameters were
    /// kept.
    /// </summary>
    public void InvalidText()
	{
		if (pars == null)
		{
			SetText(originalKey);
		}
		else
		{
			SetText(originalKey, pars);
		}
	}

    public string GetText()
	{
        return _GetText().text;
	}

    public Text GetTextComp()
	{
        return _GetText();
	}
}
