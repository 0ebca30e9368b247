/*
 * At start, keeps this object active when ADManager._instance.isJiFei is true; otherwise isAdFlag
 * alone decides whether it stays active.
 */
using UnityEngine;

public class IfHasJifei : MonoBehaviour
{

    public bool isAdFlag;

    void Start()
    {
        if (ADManager._instance.isJiFei)
        {
            gameObject.SetActive(true);
            return;
        }


        if (isAdFlag)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }


    
}
