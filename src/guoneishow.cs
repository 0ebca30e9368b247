/*
 * At start, stays active only for language type 1. The static hasshow flag lets loading be shown
 * once per run across all instances, and other languages hide loading.
 */
using UnityEngine;

public class guoneishow : MonoBehaviour
{
    public GameObject loading;

    static bool hasshow = false;

    // Use this for initialization
    void Start()
    {
		if(LanguageManager.getLanguageType()==1)
		{
			gameObject.SetActive(true);
            if (loading != null && !hasshow)
            {
                hasshow = true;
                loading.SetActive(true);

            }
		}
		else
		{
			gameObject.SetActive(false);
            if(loading != null)
            {
                loading.SetActive(false);
            }
        }
    }
}
