/*
 * A persistent gate in front of ADManager that copies its ggtype, sets a minimum gap between
 * interstitials from that value, and passes banner, interstitial and rewarded-video requests on
 * only when ads are on. Interstitial timing uses a counter that grows every frame and is reset
 * each time a request is passed on. Start reads ADManager._instance, so that object must already
 * exist.
 */
using UnityEngine;
using LitJson;
using System;


public class ADGGtypeManager : MonoBehaviour
{

    public static ADGGtypeManager _instance;
    public Action action;

    public int ggtype; //0不展示，1基础，2合规不带主背景，3合规带主背景
    float insertTimeCount = 0;
    int insertTimeLimit = 0;

    void Awake()
    {


        _instance = this;
        DontDestroyOnLoad(gameObject);

    }

   private void OnEnable()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        ggtype = ADManager._instance.ggtype;
        print("=ggtype="+ ggtype);
        if (ggtype == 1){
            insertTimeLimit = 60;
        }
        else if(ggtype == 2)
        {
            insertTimeLimit = 30;
        }
        else if (ggtype == 3)
        {
            insertTimeLimit = 1;
        }

        showBanner();
    }

    // Update is called once per frame
    void Update()
    {
        insertTimeCount += Time.deltaTime;
        // Start sets no limit for type 4, so insertTimeLimit stays 0. Once the counter reaches 30
        // s, the showInsert call on that frame passes the gate and zeroes the counter, which gives
        // one request about every 30 s.
        if(ggtype == 4) // 海外都是合规不带主背景 延时30秒触发第一次插屏
        {
            if (insertTimeCount >= 30)
            {
                showInsert();
            }
        }

    }

    public void showInsert()
    {
        if (ggtype == 0)
        {
            print("==ggtype="+ ggtype);
            return;
        }
        if (insertTimeCount < insertTimeLimit)
        {
            print("==插屏间隔未到=="+ insertTimeCount);
            return;
        }
        insertTimeCount = 0;
        ADManager._instance.showInsert();
    }
    public void showBanner()
    {
        if (ggtype == 0)
        {
            return;
        }
        ADManager._instance.showBanner();
    }

    public void showVideo(ADCallback adc, int index)
    {
        // With ads off the caller is told at once that the video completed, so rewards still
        // arrive.
        if (ggtype == 0)
        {
            adc.onVideoComplete(index);
            return;

        }
        action = null;
        print("==showVideo==");
        ADIndex = index;
        adcallback = adc;
        ADManager._instance.showVideo(adc, index);
    }
    public void showVideo(Action action1)
    {
        print("==showVideo==");
        action = action1;
        ADManager._instance.showVideo(action);
    }
    public void exitGame()
    {
        print("==exitGame==");
    }

    public int getGGType() {
        return ggtype;
    }

    ADCallback adcallback;
    int ADIndex;

}
