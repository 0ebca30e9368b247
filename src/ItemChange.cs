/*
 * At start, when the language type is 1 and an Image is present, replaces its sprite with spite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemChange : MonoBehaviour {

	public Sprite spite;

	// Use this for initialization
	void Start ()
	{
		if(LanguageManager.getLanguageType()==1 && gameObject.transform.GetComponent<Image>()!=null)
		{
			gameObject.transform.GetComponent<Image>().sprite=spite;
		}
	}
	

}
