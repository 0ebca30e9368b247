/*
 * Drives the main menu from values kept in PlayerPrefs; Start shows the saved coins, kills, sound
 * and music state, and the next two level numbers. The weapon screen steps Gunindex around the
 * Guns array, and Gunstatus then shows Buy or Select depending on the "weapon" + index ownership
 * key. The plain "weapon" key stores the chosen gun for GameController. Rewards starts a rewarded
 * video, and Update polls the shared "reward" key to grant coins, a level skip or ammo.
 */
using UnityEngine;

using UnityEngine.UI;



public class MenuManager : MonoBehaviour

{

    public GameObject[] Panels;

    public GameObject[] Guns;

    public GameObject[] Levels;

    public GameObject Weapons;

    public Slider[] Weaponsspecs;



    public GameObject Buybtn;

    public GameObject Selectbtn;



    public GameObject Soundbtn;

    public GameObject Soundobj;

    public GameObject Musicbtn;

    public GameObject Musicobj;

    public GameObject videoerror;



    /// <summary>
    /// Price of each gun, indexed in step with Guns.
    /// </summary>
    public int[] Gunprice;



    public Sprite[] SoundsImage;





    public int Gunindex;



    public Text Coinstext;

    public Text Killstext;

    public Text Gunpricetext;

    public bool Video;

    /// <summary>
    /// Which reward a video grants: 0 gives 500 coins, 1 skips a level, and 2 to 5 add ammo.
    /// </summary>
    public int Rewrd;

    // Use this for initialization

    void Start()



    {
        Coinstext.text = "" + PlayerPrefs.GetInt("Coins");
        Killstext.text = "" + PlayerPrefs.GetInt("TotalKills");

        Gunindex = PlayerPrefs.GetInt("weapon", 0);

        // With the default selection of 0, the ownership key "weapon0" is set, so on a fresh
        // install the starting gun counts as owned.
        if (Gunindex == 0)

        {

            PlayerPrefs.SetInt("weapon" + Gunindex, 1);

        }

        // Sound and Music default to 1, meaning on, when never saved; Soundobj's active state
        // follows the Sound setting.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)

        {

            Soundbtn.GetComponent<Image>().sprite = SoundsImage[0];

            Soundobj.SetActive(true);

        }

        else if (PlayerPrefs.GetInt("Sound", 1) == 0)

        {

            Soundbtn.GetComponent<Image>().sprite = SoundsImage[1];

            Soundobj.SetActive(false);

        }

        if (PlayerPrefs.GetInt("Music", 1) == 1)

        {

            Musicobj.SetActive(true);

        }

        else if (PlayerPrefs.GetInt("Music", 1) == 0)

        {

            Musicobj.SetActive(false);

        }

        // Level is stored zero-based, and the two labels show the next two levels one-based, e.g.
        // stored 0 shows 1 and 2.
        int value = PlayerPrefs.GetInt("Level", 0) + 1;

        Levels[0].transform.GetChild(0).gameObject.GetComponent<Text>().text = "" + value;

        int value1 = PlayerPrefs.GetInt("Level", 0) + 2;

        Levels[1].transform.GetChild(0).gameObject.GetComponent<Text>().text = "" + value1;



    }

    // Update is called once per frame

    void Update()



    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }

        if (Video)

        {

            // Reward 1 grants the reward picked by Rewrd, and reward 2 shows the video error. Both
            // reset the key and Video so the result is applied once.
            if (PlayerPrefs.GetInt("reward", 0) == 1)

            {

                if (Rewrd == 0)

                {

                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 500);

                    Coinstext.text = "" + PlayerPrefs.GetInt("Coins");

                }

                else if (Rewrd == 1)

                {

                    PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level", 0) + 1);

                    int value = PlayerPrefs.GetInt("Level", 0) + 1;

                    Levels[0].transform.GetChild(0).gameObject.GetComponent<Text>().text = "" + value;

                    int value1 = PlayerPrefs.GetInt("Level", 0) + 2;

                    Levels[1].transform.GetChild(0).gameObject.GetComponent<Text>().text = "" + value1;



                }

                else if (Rewrd >= 1 && Rewrd <= 5)

                {

                    // Rewrd 1 is taken by the branch above, so this branch only sees 2 to 5, which
                    // map to ammo slots 1 to 4. For example, Rewrd 3 with no saved ammo turns
                    // Ammo2 from the default 2 into 7.
                    int Ammoindex = Rewrd - 1;

                    PlayerPrefs.SetInt("Ammo" + Ammoindex, PlayerPrefs.GetInt("Ammo" + Ammoindex, 2) + 5);

                }

                PlayerPrefs.SetInt("reward", 0);

                Video = false;



            }

            else if (PlayerPrefs.GetInt("reward", 0) == 2)

            {
                videoerror.SetActive(true);
                PlayerPrefs.SetInt("reward", 0);

                Video = false;

            }

        }

    }



    public void Play()



    {

        // The click sound comes from Soundobj, which is kept inactive while sound is off.
        Soundobj.gameObject.GetComponent<AudioSource>().Play();

        Panels[0].SetActive(false);

        Panels[1].SetActive(true);

        Weapons.SetActive(true);

        print("hello");

        Guns[Gunindex].SetActive(true);

        Gunstatus();

    }



    public void RateUs()



    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.examplegame");

    }



    public void More()

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");

    }

    public void Setting()

    {
        if (Panels[1].activeInHierarchy)
        {
            Weapons.SetActive(false);
        }
        Soundobj.gameObject.GetComponent<AudioSource>().Play();

        Panels[5].SetActive(true);

        if (Panels[1].activeInHierarchy)

        {

            Weapons.SetActive(false);

        }

    }

    /// <summary>
    /// Flips Sound between 1 and 0, swaps the button sprite and turns Soundobj on or off to match;
    /// a stored value other than 0 or 1 is left as is.
    /// </summary>
    public void Sound()

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        if (PlayerPrefs.GetInt("Sound", 1) == 0)

        {

            PlayerPrefs.SetInt("Sound", 1);

            Soundbtn.GetComponent<Image>().sprite = SoundsImage[0];

            Soundobj.SetActive(true);

        }

        else if (PlayerPrefs.GetInt("Sound", 1) == 1)

        {

            PlayerPrefs.SetInt("Sound", 0);

            Soundbtn.GetComponent<Image>().sprite = SoundsImage[1];

            Soundobj.SetActive(false);

        }

    }

    /// <summary>
    /// Music toggles only Musicobj; the button image stays the same.
    /// </summary>
    public void Music()

    {
        Soundobj.GetComponent<AudioSource>().Play();
        if (PlayerPrefs.GetInt("Music", 1) == 0)

        {

            PlayerPrefs.SetInt("Music", 1);

            Musicobj.SetActive(true);

        }

        else if (PlayerPrefs.GetInt("Music", 1) == 1)

        {

            PlayerPrefs.SetInt("Music", 0);

            Musicobj.SetActive(false);

        }

    }

    /// <summary>
    /// Weapons is shown again only if the weapon panel is still open behind the settings.
    /// </summary>
    public void Settingback()

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[5].SetActive(false);

        if (Panels[1].activeInHierarchy)

        {

            Weapons.SetActive(true);

        }

    }

    public void Playweapon()

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[1].SetActive(false);

        Panels[2].SetActive(true);

        Weapons.SetActive(false);

    }

    public void Nextveh()

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Guns[Gunindex].SetActive(false);

        // Steps forward with wrap-around: with 4 guns, index 3 goes back to 0.
        if (Gunindex < Guns.Length - 1)

        {

            Gunindex++;

        }

        else

        {

            Gunindex = 0;

        }

        Guns[Gunindex].SetActive(true);

        Gunstatus();

    }

    public void Previousveh()

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Guns[Gunindex].SetActive(false);

        // Steps back with wrap-around: index 0 goes to the last gun.
        if (Gunindex > 0)

        {

            Gunindex--;

        }

        else

        {

            Gunindex = Guns.Length - 1;

        }

        Guns[Gunindex].SetActive(true);

        Gunstatus();

    }



    public void Selectweapon()

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();

        // Stores the index that GameController reads as PlayerSelected; Gunstatus shows this
        // button only for owned guns.
        PlayerPrefs.SetInt("weapon", Gunindex);



    }

    public void Buyweapon()

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();

        // The gun is bought only when Coins cover its price. The price is then taken, the
        // ownership key set and the buttons refreshed; either way a toast is shown through
        // ADManager.
        if (PlayerPrefs.GetInt("Coins") >= Gunprice[Gunindex])

        {

            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - Gunprice[Gunindex]);

            PlayerPrefs.SetInt("weapon" + Gunindex, 1);

            Coinstext.text = "" + PlayerPrefs.GetInt("Coins");

            Gunstatus();
            ADManager._instance.androidToast("解锁成功");

        }

        else

        {
            ADManager._instance.androidToast("金币不足");
        }

    }

    void Gunstatus()

    {

        // Every spec slider gets the gun's position in the list, e.g. gun index 1 of 5 gives 2 / 5
        // = 0.4, and the last gun gives 1.
        float value = (float)(Gunindex + 1) / Guns.Length;

        print("index : " + Gunindex + " guns " + Guns.Length + " valu " + value);

        for (int i = 0; i < Weaponsspecs.Length; i++)

        {

            Weaponsspecs[i].value = value;

        }

        // An ownership key is 1 once the gun is bought, or for gun 0 as set in Start; unset keys
        // read 0 and show Buy.
        if (PlayerPrefs.GetInt("weapon" + Gunindex) == 1)

        {

            Buybtn.SetActive(false);

            Selectbtn.SetActive(true);

        }

        else

        {



            Buybtn.SetActive(true);

            Selectbtn.SetActive(false);

        }

        Gunpricetext.text = "" + Gunprice[Gunindex];

    }

    public void PlayLevel()

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[4].SetActive(true);

        Panels[2].SetActive(false);

        // The loading panel shows for one second of scaled time before scene 1 loads.
        Invoke("Loadscene", 1);
        AdManager._Instance.ShowInterstitial();

    }

    void Loadscene()

    {

        Application.LoadLevel(1);

    }

    public void SelectLevel(int Levelno)

    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[4].SetActive(true);

        Panels[2].SetActive(false);
        AdManager._Instance.ShowInterstitial();
        Invoke("Loadscene", 1);

    }



    public void ShowPrivacypolicy()

    {

        Panels[6].SetActive(true);

    }



    public void AgreePrivacypolicy()

    {

        // Records consent under "privacypolicy"; disagreeing only closes the panel.
        PlayerPrefs.SetInt("privacypolicy", 1);

        Panels[6].SetActive(false);

    }

    public void DisAgreePrivacypolicy()

    {

        Panels[6].SetActive(false);

    }

    /// <summary>
    /// Rewrd and Video are set after the request, and Update applies the reward once the "reward"
    /// key changes.
    /// </summary>
    public void Rewards(int rew)

    {
        AdManager._Instance.ShowUnityRewardedvideo();
        Rewrd = rew;

        Video = true;

    }

    public void Exit()

    {

        Panels[3].SetActive(true);
        // Opens confirmation panel 3; Exityes quits and ExitNo closes the panel.
        AdManager._Instance.ShowInterstitial();

    }



   public void Exityes()



    {

        Application.Quit();

    }

    public void ExitNo()



    {

        Panels[3].SetActive(false);

    }

    /// <summary>
    /// The first active panel, checked in the order 0, 1, 2, 3, decides the action. On panel 0,
    /// Back opens the exit dialog.
    /// </summary>
    public void Back()

    {

        if (Panels[0].activeInHierarchy)

        {
            Exit();

        }

        else if (Panels[1].activeInHierarchy)

        {

            Panels[1].SetActive(false);

            Panels[0].SetActive(true);

            Weapons.SetActive(false);

        }

        else if (Panels[2].activeInHierarchy)

        {

            Panels[2].SetActive(false);

            Panels[1].SetActive(true);

            Weapons.SetActive(true);

        }

        else if (Panels[2].activeInHierarchy)

        {

            Panels[2].SetActive(false);

            Panels[6].SetActive(true);

        }

        else if (Panels[3].activeInHierarchy)

        {

           ExitNo();

        }

    }

}
