/*
 * Gives the scene one AdManager, reachable through _Instance, through which menus and battles
 * request interstitials and rewarded videos. A rewarded-video request hands ADManager a callback
 * that writes 1 to the "reward" preference. GameController and MenuManager poll that key in Update
 * and grant their reward once they see it.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.UI;





public class AdManager : MonoBehaviour {



    public float GivenDelayAfterCall;



    private float TimeCount;

    public float Totaltime;

    private bool Runtimer;



    private int AddValue;



    public static AdManager _Instance;



    void Start()

    {



    }



    void Awake()



    {

        // Assigned in Awake so that other scripts' Start methods and button handlers find the
        // instance already set.
        _Instance = this;
    }
    private void InitalizeSDK()

    {

    }

    private void CheckForTestAds()

    {

       

       

    }

    private void Requestads()

    {

      

    }

    public void LoadInterstitial()

    {

       

    }

    void CalculateTime(int n)

    {

        

    }

    // Update is called once per frame

    void Update()

    {

      

    }

    public void ShowBanner()

    {

       

    }

    public void HideBanner()

    {

      

    }



    public void ShowInterstitial()

    {
       
    }



    public void ShowUnityAds()

    {

       

    }

    public void ShowUnityRewardedvideo()

    {
        ADManager._instance.showVideo(delegate
        {
            UnityShowResult(new ShowResult());
        });

    }

    void UnityShowResult(ShowResult result)

    {

                    PlayerPrefs.SetInt("reward", 1);


    }

    void DislayAdmobIntestestetial()

    {

        

    }

    void DislayUnityintestestetial()

    {

       

    }

}

class ShowResult
{
}
