/*
 * At start, only when the language type is 1 or isChinese is set, puts transstr into this object's
 * Text and trancsprite into its Image.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemTransalte : MonoBehaviour {
	
	public string transstr;
	public Sprite trancsprite;
	
	// Use this for initialization
	void Start () {
		if(LanguageManager.getLanguageType()!=1 && !LanguageManager._instance.isChinese)
		{
			return;
		}
		
		if(gameObject.GetComponent<Text>()!=null)
		{
			Text thetext=gameObject.GetComponent<Text>();
			// The font is swapped only when the manager has a font assigned.
			if(thetext.font != LanguageManager._instance.font && LanguageManager._instance.font!=null)
			{
				thetext.font=LanguageManager._instance.font;
			}
			thetext.text=transstr;
		}
		
		if(gameObject.GetComponent<Image>() != null && trancsprite != null)
		{
			gameObject.GetComponent<Image>().sprite=trancsprite;
		}
	}
}
