/*
 * Runs one battle. Start picks an environment different from the last one, reads the level and
 * chosen weapon from PlayerPrefs and sizes the enemy spawners; loadingwait and timezero then
 * freeze time until the start button calls StartGame. Each frame, Update checks for the win (kills
 * equal level + 1), for a death flagged by UpdateHealth, and for the result of a rewarded video.
 * Complete and Fail both pay 50 coins per kill into the saved totals, but only Complete raises the
 * saved level.
 */
using UnityEngine;

using UnityEngine.UI;



public class GameController : MonoBehaviour

{



    public GameObject[] Panels;

    public GameObject[] playerpos;

    public GameObject[] Players;



    public int[] PlayerHealths;

    public RadarSystem Map;

    public int ThisPlayerHealth;



    public GameObject[] Environments;

    public GameObject[] EnvironmentEffect;

    public Material[] EnvironmentSkybox;

    public GameObject Enemyspawner;

    public GameObject videoerror;

    public GameObject Startbtn;

    public Slider PlayerHealth;

    public Image Reloadslider;

    public Text Enemytextfield;

    public Text ObjectiveText;

    public Text[] GameOverText;

    public int Enemieskilled;

    public int PlayerSelected;

    public int levelselected;

    bool failaut;

    bool compbool;

    public static GameController _instance;

    GameObject plyr;

    int randomno;

    bool videobool;

   

    public bool failbool;

    // Use this for initialization

    void Start()

    {

        _instance = this;

        randomno = UnityEngine.Random.RandomRange(0, playerpos.Length);

        int randomnovalue = UnityEngine.Random.Range(0, Environments.Length);

        // Re-rolls until the environment differs from last battle's; a single environment is kept.
        if (randomnovalue == PlayerPrefs.GetInt("PreviousEnvironment", 0))

        {

            while (randomnovalue == PlayerPrefs.GetInt("PreviousEnvironment", 0) && Environments.Length > 1)

            {

                randomnovalue = UnityEngine.Random.Range(0, Environments.Length);

            }

        }

        // One index selects the environment, its effect and its skybox, so the three arrays must
        // line up entry for entry.
        Environments[randomnovalue].SetActive(true);

        EnvironmentEffect[randomnovalue].SetActive(true);

        RenderSettings.skybox = EnvironmentSkybox[randomnovalue];

        PlayerPrefs.SetInt("PreviousEnvironment", randomnovalue);

        levelselected = PlayerPrefs.GetInt("Level");

        // Integer division raises each spawner's MaxSpwawn by two every five levels. Stored level
        // 3 gives 4 / 5 * 2 = 0, which is raised to 1 below; level 4 gives 2; level 9 gives 4.
        int value = (levelselected + 1) / 5 * 2;

        if (value < 1)

        {

            value = 1;

        }

        // The bound stops one short, so the last child of Enemyspawner gets no cap; every other
        // child must carry a Spawner.
        for (int i = 0; i < Enemyspawner.transform.childCount -1; i++)

        {

            Enemyspawner.transform.GetChild(i).gameObject.GetComponent<Spawner>().MaxSpwawn = value;

        }

        PlayerSelected = PlayerPrefs.GetInt("weapon");

        print("==PlayerSelected==" + PlayerSelected);

        // The "weapon" key is written by MenuManager.Selectweapon. The same index picks the
        // health, the player object and the start point, so PlayerHealths, Players and playerpos
        // share one ordering.
        ThisPlayerHealth = PlayerHealths[PlayerSelected];

        print("==ThisPlayerHealth==" + ThisPlayerHealth);

        Players[PlayerSelected].SetActive(true);

        Invoke("loadingwait", 0);

        // A kill count saved before a rewarded-video reload carries into the new run. It is then
        // cleared so that an ordinary restart starts at zero.
        this.Enemieskilled = PlayerPrefs.GetInt("Enemykilled", 0);

        PlayerPrefs.SetInt("Enemykilled", 0);

    }

    void loadingwait()

    {

        Panels[7].SetActive(false);

        Panels[0].SetActive(true);

        Panels[6].SetActive(false);

        // Two seconds after the loading panel closes, timezero stops time and shows the start
        // button.
        Invoke("timezero", 2f);

    }

    void timezero()

    {

        Time.timeScale = 0;

        Startbtn.SetActive(true);

    }

    public void StartGame()

    {

        Time.timeScale = 1;

        Panels[0].SetActive(false);

        Panels[1].SetActive(true);

        Panels[7].SetActive(true);

        Map.enabled = true;

        plyr = GameObject.FindGameObjectWithTag("Player");



        int enemyvalue = levelselected + 1;

        GameController._instance.Enemytextfield.text = " 0 / " + enemyvalue;

        Invoke("Spawnenemy", 5f);

        Players[PlayerSelected].transform.position = playerpos[PlayerSelected].transform.position;

        Players[PlayerSelected].transform.rotation = playerpos[PlayerSelected].transform.rotation;

    }

    void Update()

    {

        if(ControlFreak2.CF2Input.GetButtonUp("Pause"))

        {

            Pause();

        }

        // A win needs level + 1 kills, e.g. stored level 2 needs 3. compbool keeps Complete from
        // being scheduled again on later frames.
        if (Enemieskilled == levelselected+1 && ! compbool)

        { AdManager._Instance.ShowInterstitial();

            Invoke("Complete", 3f); compbool = true;

        }

        // failaut latches so a death is handled once. A ggtype of 0 ends the battle; any other
        // value first offers the save-life panel.
        if (failbool && !failaut)

        {

            failaut = true;

            if(ADGGtypeManager._instance.ggtype ==0)

            {

                print("==faile==");

               Invoke("Fail",3f);

            }

            else

            {

                print("==SaveLife==");

                Invoke("SaveLife", 3f);

            }

        }

        // Cleared every frame, so failbool only acts on the frame in which UpdateHealth raised it.
        failbool = false;

        if(videobool)

        {

            // Reward 1 reloads the battle scene and saves the kill count, which Start restores;
            // reward 2 shows the video error panel. Either way the key is reset so the result is
            // handled once.
            if(PlayerPrefs.GetInt("reward",0)==1)

            {

                Application.LoadLevel(Application.loadedLevel);

                PlayerPrefs.SetInt("Enemykilled", Enemieskilled);

                PlayerPrefs.SetInt("reward", 0);

                videobool = false;

            }

            else if(PlayerPrefs.GetInt("reward",0)==2)

            {

                videoerror.SetActive(true);

                PlayerPrefs.SetInt("reward", 0);

                videobool = false;

            }

        }

    }

    void Spawnenemy()

    {

        Enemyspawner.SetActive(true);

    }

    public void UpdateHealth(float Healthvalue)

    {

        print("value " + Healthvalue);

        PlayerHealth.value = Healthvalue;

        // Slider values under 0.1 count as death, so the player dies slightly before the bar is
        // empty.
        if (PlayerHealth.value<0.1f)

        {

            failbool = true;

        }

    }

    public void Pause()

    {

        // Stopping time also halts scaled-time Invoke calls, so a pending Complete or Fail waits
        // until Resume restores the time scale.
        ADManager._instance.showInsert();

        print("Done");

        Time.timeScale = 0;

        Map.enabled = false;

        Panels[2].SetActive(true);

        Panels[1].SetActive(false);

    }

    void pausedelay()

    {

        Panels[1].SetActive(false);

    }

    public void Resume()

    {

        Panels[2].SetActive(false);

        Panels[1].SetActive(true);

        Time.timeScale = 1;

        Map.enabled = true;

    }

    public void Restart()

    {

        Time.timeScale = 1;

        Application.LoadLevel(Application.loadedLevel);

    }

    public void MainMenu()

    {

        Time.timeScale = 1;

        Application.LoadLevel(Application.loadedLevel-1);

    }

    

    public void Next()

    {

        Time.timeScale = 1;

        // Reloading picks up the Level that Complete just raised, so the next battle needs one
        // more kill.
        Application.LoadLevel(Application.loadedLevel);

    }

    public void WatchVideo()

    {

        Time.timeScale = 1;

        videobool = true;

        AdManager._Instance.ShowUnityRewardedvideo();

        

    }

    public void SkipVideo()

    {

        Time.timeScale = 1;

        Map.enabled = false;

        Panels[5].SetActive(false);

        AdManager._Instance.ShowInterstitial() ;

        Invoke("Fail", 3f);

    }

    /// <summary>
    /// Freezes time and shows panel 5, which SkipVideo hides before scheduling Fail.
    /// </summary>
    public void SaveLife()

    { Time.timeScale = 0;

        Panels[1].SetActive(false);

        Panels[5].SetActive(true);

        Panels[7].SetActive(false);

    }

    public void Fail()

    {

        Panels[1].SetActive(false);

        Panels[7].SetActive(false);

        Time.timeScale = 0;

        Panels[3].SetActive(true);

        Map.enabled = false;

        // Each kill pays 50 coins, e.g. 4 kills add 200 to the saved Coins; TotalKills grows by
        // the same count.
        int enemykillcoins = Enemieskilled * 50;

        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + enemykillcoins);

        PlayerPrefs.SetInt("TotalKills", PlayerPrefs.GetInt("TotalKills") + Enemieskilled);

        GameOverText[1].text = LanguageManager.getLanguageText("Enemies Killed : ") + Enemieskilled + " \n" + LanguageManager.getLanguageText("Total Coins : ") + enemykillcoins + " \n" + LanguageManager.getLanguageText("Total Enemies Killed : ") + PlayerPrefs.GetInt("TotalKills", 0) + " \n" + LanguageManager.getLanguageText("Total Coins : ") + PlayerPrefs.GetInt("Coins", 0);

    }

    public void Complete()

    {

        Time.timeScale = 0;

        Panels[1].SetActive(false);

        Panels[7].SetActive(false);

        Panels[4].SetActive(true);

        Map.enabled = false;

        // Only a completed battle advances the saved level.
        PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level")+1);

        int enemykillcoins = Enemieskilled * 50;

        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + enemykillcoins);

        PlayerPrefs.SetInt("TotalKills", PlayerPrefs.GetInt("TotalKills") + Enemieskilled);

        GameOverText[0].text = LanguageManager.getLanguageText("Enemies Killed : ") + Enemieskilled + "\n" + LanguageManager.getLanguageText("Total Coins : ") + enemykillcoins + " \n" + LanguageManager.getLanguageText("Total Enemies Killed : ") + PlayerPrefs.GetInt("TotalKills", 0) + "\n" + LanguageManager.getLanguageText("Total Coins : ") + PlayerPrefs.GetInt("Coins", 0);

    }

}
