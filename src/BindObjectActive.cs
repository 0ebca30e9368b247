/*
 * Shows bindActive whenever this object is enabled, unless pay_noad is saved as 1, and hides it
 * again on disable.
 */
using UnityEngine;

public class BindObjectActive : MonoBehaviour
{ 
    public GameObject bindActive;

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            return;
        }
        else
        {
            bindActive.SetActive(true);
        }
    }

    private void OnDisable()
    {
        bindActive.SetActive(false);
    }
}
