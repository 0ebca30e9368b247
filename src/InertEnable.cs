/*
 * Counts enables of every InertEnable in one shared static counter and asks ADManager for an
 * interstitial once the count exceeds startAdtime. With startAdtime 2, the third enable is the
 * first to ask.
 */
using UnityEngine;

public class InertEnable : MonoBehaviour
{
    public bool isdelay;
    static int intime;
    private void OnEnable()
    {
        intime++;
        if (isdelay)
        {
            Invoke("tryShowInsert",0.01f);
        }
        else
        {
            tryShowInsert();
        }

    }

    void tryShowInsert()
    {
        print(gameObject.name+"==onenable"+intime);
        if(intime > ADManager._instance.startAdtime)
        {
            ADManager._instance.showInsert();
        }
    }

}
