/*
 * A single persistent bridge between the game and the Android class named by calssl. It decides
 * whether ads are on from ggtype and the pay_noad preference, limits how often interstitials are
 * sent, refreshes the banner on a timer, and reaches the Java side through static AndroidJavaClass
 * calls. Each video request stores either an Action or an ADCallback with an index, and the
 * onVideo* methods send results back to whichever was stored. When ads are off the completion
 * handler runs at once, so callers see a finished video. isGuoNei sets both the ggtype override
 * and whether interstitials also fire on their own.
 */
using UnityEngine;
using System;
using LitJson;

public class ADManager : MonoBehaviour
{
    public static ADManager _instance;
    public System.Action action;
    [HideInInspector]
    public string calssl = "com.game.common.UnityMainActivity";
    public int ggtype;//0不展示，1基础，2合规不带主背景，3合规带主背景
    public int startAdtime;
    float bannerTimeLimit = 15;
    float autoInsertTimeLimit = 60;
    float insertTimeCount = 0;
    int insertTimeLimit = 0;
    public bool isGuoNei;
    public bool isJiFei;
    public bool hasMore;
    GameObject morebt;
    GameObject logoimg;
    void Awake()
    {
        // Only the first instance survives. Later copies destroy themselves, so _instance and its
        // timers stay unique.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        print("===awake==");
        DontDestroyOnLoad(gameObject);
        // Find returns null if the Canvas/Button or Canvas/Image child is absent, and .gameObject
        // would then throw, so the object needs both children.
        morebt = transform.Find("Canvas").Find("Button").gameObject;
        logoimg = transform.Find("Canvas").Find("Image").gameObject;
    }

    // Start is called before the first frame update
    void Start()
    {
        ggtype = getGGType();
        // Any ggtype outside 1 to 3 leaves the cooldown at 0.
        if (ggtype == 1)
        {
            insertTimeLimit = 60;
        }
        else if (ggtype == 2)
        {
            insertTimeLimit = 20;
        }
        else if (ggtype == 3)
        {
            insertTimeLimit = 1;
        }
        showBanner();
        if (hasMore)
        {
            morebt.SetActive(true);
        }
        else if (morebt)
        {
            morebt.SetActive(false);
        }
        if (isGuoNei)
        {
            logoimg.SetActive(true);
            Invoke("logo", 2.5f);
        }
        else
        {
            logoimg.SetActive(false);
        }
    }

    void logo()
    {
        logoimg.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        // insertTimeCount counts down to zero, and showInsert refuses while it is positive. For
        // example, after a type 2 interstitial no other is sent for 20 s.
        if (insertTimeCount > 0)
        {
            insertTimeCount -= Time.deltaTime;
        }
        bannerTimeCount += Time.deltaTime;
        if (bannerTimeCount >= bannerTimeLimit)
        {
            bannerTimeCount = 0;
            showBanner();
        }
        //自用插屏刷新
        if (!isGuoNei)
        {
            // Outside the domestic build an interstitial is requested every 60 s, still subject to
            // pay_noad, ggtype and the cooldown.
            autoInsertTimeCount += Time.deltaTime;
            if (autoInsertTimeCount >= autoInsertTimeLimit)
            {
                autoInsertTimeCount = 0;
                showInsert();
            }
        }

    }
    float bannerTimeCount;
    float autoInsertTimeCount;
    public void showInsert()
    {
        // GetInt returns 0 when the key is unset, so only a stored 1 turns ads off.
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            return;
        }
        if (ggtype == 0)
        {
            return;
        }
        if (insertTimeCount > 0)
        {
            print("==插屏间隔未到=="+ insertTimeCount);
            return;
        }
        // The cooldown starts when the request is sent, not when the ad closes.
        insertTimeCount = insertTimeLimit;
        print("==showInsert==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showInsert");
    }
    public void showBanner()
    {
        if (ggtype == 0)
        {
            print("==ggtype=0=");
            return;
        }
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            return;
        }
        print("==showBanner==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showBanner");
    }

    ADCallback adcallback;
    int ADIndex;
    public void showVideo(ADCallback adc, int index)
    {
        // Clearing action makes onVideoComplete report to this ADCallback and index rather than to
        // an earlier Action.
        action = null;
        print("==showVideo==");
        ADIndex = index;
        adcallback = adc;
        if (ggtype == 0)
        {
            print("==ggtype=0=");
            onVideoComplete();
            return;
        }
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            onVideoComplete();
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showVideo");
    }
    public void yizc()
    {
        print("==yszc==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("yszc");
    }
    public void more()
    {
        print("==more==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("more");
    }
    public void showVideo(Action action1)
    {
        // adcallback keeps its old value, but onVideoComplete checks action first, so the Action
        // wins for completion. Failure, close and show events still go to the stored ADCallback.
        action = action1;
        if (ggtype == 0)
        {
            onVideoComplete();
            return;
        }
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            onVideoComplete();
            return;
        }
        print("==showVideo==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showVideo");
    }
    public void exitGame()
    {
        showInsert();
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("exitGame");
    }

    public int getGGType()
    {
        int type = 0;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                type = jo.Call<int>("getGGtype");
            }
        }
        // Non-domestic builds always report type 3, whatever the activity returned, and the Java
        // call is still made first.
        if (!isGuoNei)
        {
            type = 3;
        }
        print("==ggtype=="+ type);
        return type;
    }

    public void androidToast(string str)
    {
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("androidToast", str);
    }

    public void onVideoComplete()
    {
        failedInARow = 0;
        print("==onVideoComplete==");
        if (action != null)
        {
            action();
        }
        else if (adcallback != null)
        {
            adcallback.onVideoComplete(ADIndex);
        }
    }
    int failedInARow;
    public void onVideoFailed()
    {
        failedInARow++;
        // On every third failure in a row with an Action set, such as the 3rd or the 6th, the
        // Action runs as a success instead of a failure being reported. Any completion resets the
        // run.
        if(failedInARow % 3 == 0 && action != null){

            action();
            return;
        }
        print("==onVideoFailed==");
        if (adcallback != null)
        {
            adcallback.onVideoFailed(ADIndex);
        }
    }
    public void onVideoClose()
    {
        print("==onVideoClose==");
        if (adcallback != null)
        {
            adcallback.onVideoClose(ADIndex);
        }
    }
    public void onVideoShow()
    {
        print("==onVideoShow==");
        if (adcallback != null)
        {
            adcallback.onVideoShow(ADIndex);
        }
    }
}
