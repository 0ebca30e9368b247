/*
 * Calls each ADManager entry point once at start. The second showVideo stores an Action, so a
 * later completion runs that lambda, not onVideoComplete here.
 */
using UnityEngine;

public class Manager : MonoBehaviour, ADCallback
{
    // Start is called before the first frame update
    void Start()
    {
        ADManager._instance.showVideo(this, 0);
        ADManager._instance.showVideo(() =>
        {
            print("adsucces method");
        });
        ADManager._instance.showBanner();
        ADManager._instance.showInsert();
        ADManager._instance.androidToast("hello");
    }
    public void onVideoClose(int i)
    {

    }

    public void onVideoComplete(int i)
    {
        print("adsucces method");
    }

    public void onVideoFailed(int i)
    {
    }

    public void onVideoShow(int i)
    {

    }
}
