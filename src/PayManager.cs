/*
 * Runs in-app purchases through an Android class and tracks whether the ad-removal purchase was
 * made. Awake keeps the first instance across scenes. Start sets the ad button from the saved
 * pay_noad flag and fills the product tables. pay stores a success callback and calls the static
 * Java pay method on the class named by ADManager._instance.calssl. paySuccess, orderSuccess and
 * payFalse take the product id as a string and either run the stored callbacks or save the flag
 * and hide bound objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PayManager : MonoBehaviour
{
    public static PayManager _instance;

    /// <summary>
    /// Product tables: payid maps product name to numeric id, paykey maps the id back, payprice
    /// gives the price and payaddcoins the coin amount per id.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, int> payid = new Dictionary<string, int>();
    public Dictionary<string, float> payprice = new Dictionary<string, float>();

    public Dictionary<int, string> paykey = new Dictionary<int, string>();
    public Dictionary<int, int> payaddcoins = new Dictionary<int, int>();


    /// <summary>
    /// Objects registered here are deactivated when the ad-removal purchase succeeds;
    /// hideBoundObjects walks only the keys.
    /// </summary>
    public Dictionary<GameObject, int> noad_bind_object = new Dictionary<GameObject, int>();

    
    public GameObject adbtn;

    public GameObject noadtip;

    private Action paycallback;

    private Action paycallbackfalse;

    void Awake()
    {
        if (_instance != null)
        {
            return;
        }

        _instance = this;

        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 for a key never saved, so a fresh install shows the ad button.
        int haspaynoad = PlayerPrefs.GetInt("pay_noad");
        if (haspaynoad == 1)
        {
            adbtn.SetActive(false);
        }
        else
        {
            adbtn.SetActive(true);
        }
        print("===haspaynoad==" + haspaynoad);

        payid.Add("iap_no_ads", 5);
        paykey.Add(5, "iap_no_ads");
        payprice.Add("iap_no_ads", 6.00f);

        // For example, iap_currency_pack_25k gets id 1, price 4.00 and 25000 coins through
        // payaddcoins.
        payid.Add("iap_currency_pack_10k", 0);
        paykey.Add(0, "iap_currency_pack_10k");
        payprice.Add("iap_currency_pack_10k", 2.00f);
        payaddcoins.Add(0, 10000);
        payid.Add("iap_currency_pack_25k", 1);
        paykey.Add(1, "iap_currency_pack_25k");
        payprice.Add("iap_currency_pack_25k", 4.00f);
        payaddcoins.Add(1, 25000);
        payid.Add("iap_currency_pack_55k", 2);
        paykey.Add(2, "iap_currency_pack_55k");
        payprice.Add("iap_currency_pack_55k", 6.00f);
        payaddcoins.Add(2, 55000);
        payid.Add("iap_currency_pack_100k", 3);
        paykey.Add(3, "iap_currency_pack_100k");
        payprice.Add("iap_currency_pack_100k", 8.00f);
        payaddcoins.Add(3, 100000);
        payid.Add("iap_currency_pack_300k", 4);
        paykey.Add(4, "iap_currency_pack_300k");
        payprice.Add("iap_currency_pack_300k", 10.00f);
        payaddcoins.Add(4, 300000);

        // Entries from here on exist only in payid, with no price, reverse key or coin amount.
        payid.Add("iap_currency_pack_3k", 6);

        payid.Add("iap_unlimited_chances", 2500);
        payid.Add("iap_level_Baby", 5000);
        payid.Add("iap_level_Kids", 5500);
        payid.Add("iap_deluxe", 6000);
        payid.Add("iap_level_Fun", 6500);
    }

    public void showRemoveAdBt()
    {
        int haspaynoad = PlayerPrefs.GetInt("pay_noad");

        if (haspaynoad == 1)
        {
            adbtn.SetActive(false);
        }
        else
        {
            adbtn.SetActive(true);
        }
    }

    public void hideRemoveAdBt()
    {
        adbtn.SetActive(false);
    }

    public void click_showpay()
    {
        noadtip.SetActive(true);
    }

    public void click_colsepaytip()
    {
        noadtip.SetActive(false);
    }

    public void clickbtn_noad()
    {
        pay(0, 2.99f, "Remove advertising", ()=>{
            adbtn.SetActive(false);
            noadtip.SetActive(false);
            
       PlayerPrefs.SetInt("pay_noad", 1);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
    
    public void pay(int id, float price, string gooditem, System.Action action1)
    {
        // Only one success callback is held, so a new pay call replaces the previous one.
        paycallback = action1;
        AndroidJavaClass jc = new AndroidJavaClass(ADManager._instance.calssl);
        jc.CallStatic("pay",id,price,gooditem);
    }
    
    //支付失败callback
    public void pay(int id, float price, string gooditem, System.Action action1,System.Action payfalsecb)
    {
        // The failure callback stays stored after this call until another five-argument call
        // replaces it.
        paycallbackfalse = payfalsecb;
        pay(id, price, gooditem, action1);

    }

    //支付签收回调
    public void orderSuccess(string id)
    {
        // int.Parse throws FormatException on a non-numeric id. Id 0 saves pay_noad as 1, hides
        // the ad UI and deactivates the bound objects.
        if (int.Parse(id) == 0)
        {
            adbtn.SetActive(false);
            noadtip.SetActive(false);

            PlayerPrefs.SetInt("pay_noad", 1);
            hideBoundObjects();
           
        }
        print("==orderSuccess=id=" + id);
    }
    
     private void hideBoundObjects()
    {
        foreach (KeyValuePair<GameObject, int> keyvalue in noad_bind_object)
        {
            print(keyvalue.Key);
            keyvalue.Key.SetActive(false);
        }
    }
    
    public void paySuccess(string id)
    {
        // paycallback must already be set by pay, since invoking a null delegate throws.
        paycallback();

        
        if (int.Parse(id) == 0)
        {
            hideBoundObjects();
        }
    }

    //支付失败回调
    public void payFalse(string id)
    {
        print("==payFalse==");
        if (paycallbackfalse != null)
        {
            paycallbackfalse();
        }
    }
    
}
