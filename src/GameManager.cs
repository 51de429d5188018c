/*
 * Holds the run state and coordinates the menu, level, stair and ball scripts. GameStart and
 * GameStartForSecondChance set gameStarted and drop the ball with a downward impulse. FailState
 * and Level_Success_State end a run and pick the panels. Level_Retry and Late_Level_Success clear
 * the stairs for the next attempt. The score sits in a private counter changed only by
 * IncreasePoint, while the best score and a retry counter persist in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Serializable so three colours per set can be edited in the inspector.
/// </summary>
[System.Serializable]
public class ColorSet
{
    public Color color1;
    public Color color2;
    public Color color3;
}


[System.Serializable]
public class LevelColorSettings
{
    public Material backgroundMaterial;
    public List<Color> perfectColors;
    public List<Color> stairColors;
}

public class GameManager : MonoBehaviour
{
    public MenuManager menuManScr;
    public LevelManager script_LevelManager;
    public StairCreator script_StairCreator;

    public GameObject ball;

    /// <summary>
    /// This is reset only by GameStart, so a second chance keeps the score.
    /// </summary>
    int point;


    public bool gameStarted;
    public bool gameFailed;

    public StairCreator stairCreatorScr;
    public BallActivities ballActivitiesScr;
    public Control controlScr;

    public CameraShake cameraShakeScr;

    public List<ColorSet> colorSets;
    public List<Color> colorList;
    public List<Color> perfectPointColors;
    public Material perfectMaterial;

    public GameObject ballFailParticle;
    public GameObject color_splash_particle;
    public GameObject all_color_splash_particle;
    public GameObject rainbow_effect_particle;
    public List<Material> rainbow_Mat_List;
    public GameObject die_particle_ref;
    public GameObject die_particle;
    public GameObject success_particle;

    public GameObject step_light_particle;

    GameObject particle1;

    float timerForColorSet;

    float timer = 1f;

    private void Awake()
    {
        Application.targetFrameRate = 300;
        menuManScr = GameObject.Find("MenuManager").GetComponent<MenuManager>();
    }

    void Start()
    {
        GameAnalytics.Initialize();
    }

    private void Update()
    {

    }

    public void GameStart()
    {
        LeanTween.alpha(menuManScr.menuBackImage.GetComponent<RectTransform>(), 0f, .3f);
        point = 0;
        gameStarted = true;
        gameFailed = false;
        menuManScr.gamePointsPanel.SetActive(true);
        ballActivitiesScr.gameObject.SetActive(true);
        // The ball's gravity is off, so this impulse alone carries it to the first stair.
        ballActivitiesScr.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.down * 5, ForceMode.Impulse);
    }

    public void GameStartForSecondChance()
    {
        gameStarted = true;
        gameFailed = false;
        menuManScr.gamePointsPanel.SetActive(true);
        // Undoes the trigger set by SecondChance_Level_End_StateForBall so the ball lands on
        // stairs again.
        ballActivitiesScr.gameObject.GetComponent<SphereCollider>().isTrigger = false;
        menuManScr.touchArea.GetComponent<Image>().raycastTarget = true;
        ballActivitiesScr.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.down * 5, ForceMode.Impulse);
    }

    public void FailState()
    {
        ballActivitiesScr.gameObject.SetActive(false);
        // Turning off raycasts on the touch area blocks drag input while the run is over.
        menuManScr.touchArea.GetComponent<Image>().raycastTarget = false;
        menuManScr.bestPointTextMenu.gameObject.SetActive(true);
        SetBestPoint();
        gameFailed = true;
        gameStarted = false;
        particle1 = Instantiate(die_particle, die_particle_ref.transform.position, die_particle_ref.transform.rotation);
        particle1.transform.SetParent(die_particle_ref.transform.parent);
        StartCoroutine(cameraShakeScr.Shake(.2f, .5f));
        script_LevelManager.SetProgressionRatios();
        script_LevelManager.LevelFail_panel.SetActive(true);
        LeanTween.alpha(menuManScr.menuBackImage.GetComponent<RectTransform>(), 0.6f, .1f);

        // A second chance is offered only when SecondChanceControl is false, the score exceeds 3
        // and CheckConnection succeeds. A score of 3 gets the normal fail panel.
        if (!menuManScr.SecondChanceControl() && GetPoint() > 3 && menuManScr.CheckConnection())
        {

            menuManScr.gamePointsPanel.SetActive(false);

            script_LevelManager.LevelFail_SecondChance_panel.SetActive(true);
            script_LevelManager.LevelFail_Normal_panel.SetActive(false);

            menuManScr.StartSecondChance();
        }
        else
        {
            menuManScr.gamePointsPanel.SetActive(true);

            script_LevelManager.LevelFail_SecondChance_panel.SetActive(false);
            script_LevelManager.LevelFail_Normal_panel.SetActive(true);
        }
    }

    public void Level_Retry()
    {
        // Removes the particle spawned by FailState.
        Destroy(particle1);
        menuManScr.ShowIntersitial();
        menuManScr.failPanelObj.SetActive(true);
        menuManScr.gamePointsPanel.SetActive(false);
        script_LevelManager.LevelFail_panel.SetActive(false);
        script_LevelManager.LevelFail();
        stairCreatorScr.DestoryAllStairs();
        ballActivitiesScr.gameObject.SetActive(true);
        menuManScr.touchArea.GetComponent<Image>().raycastTarget = true;
        RateUs("com.examplestudio.stairball");
    }

    public void StartSuccessState()
    {
        StartCoroutine("Level_Success_State");
    }

    public IEnumerator Level_Success_State()
    {
        menuManScr.touchArea.GetComponent<Image>().raycastTarget = false;
        script_LevelManager.knob2.color = script_LevelManager.knob1Color;
        script_LevelManager.LevelSuccess_panel.SetActive(true);

        // Success also sets gameFailed and clears gameStarted, which stops the ball's hop logic
        // and the drag input.
        gameFailed = true;
        gameStarted = false;

        // Six particles spawn 0.3 s apart at random local positions within ±80 in x and 0 to 210
        // in y.
        for (int i = 0; i < 6; i++)
        {
            GameObject particle2 = Instantiate(success_particle, die_particle_ref.transform.position, die_particle_ref.transform.rotation);
            particle2.transform.SetParent(die_particle_ref.transform.parent);

            particle2.transform.localPosition = new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(0f, 210f), -208);
            yield return new WaitForSeconds(.3f);
        }

        // Late_Level_Success runs 2.5 s after the last particle.
        Invoke("Late_Level_Success", 2.5f);
        LeanTween.alpha(menuManScr.menuBackImage.GetComponent<RectTransform>(), 0.6f, .1f);
    }

    public void Late_Level_Success()
    {

        menuManScr.ShowInterstitialWithoutChecking();
        script_LevelManager.LevelUp();
        stairCreatorScr.DestoryAllStairs();
        script_LevelManager.LevelSuccess_panel.SetActive(false);
        menuManScr.failPanelObj.SetActive(true);
        menuManScr.bestPointTextMenu.gameObject.SetActive(false);
        menuManScr.gamePointsPanel.SetActive(false);
        menuManScr.touchArea.GetComponent<Image>().raycastTarget = true;
    }

    public void RateUs(string id)
    {
        // The dialog shows only when the counter reads exactly 5, which is the sixth call; the
        // counter keeps rising, so it shows once.
        if(PlayerPrefs.GetInt("rateUs") == 5)
        {
            TheNextFlow.UnityPlugins.MobileNativePopups.OpenAlertDialog("Like this game?", "Please rate and support us!", "Rate app", "No, thanks", "Later", () =>
            {
                Application.OpenURL("market://details?id=" + id);

            }, () =>
            {
                Debug.Log("no");
            }, () =>
            {
                Debug.Log("later");
            });
        }

        PlayerPrefs.SetInt("rateUs", PlayerPrefs.GetInt("rateUs") + 1);
    }


    //Point

    public int GetPoint()
    {
        return point;
    }
    public void IncreasePoint(int value)
    {
        point += value;
    }

    //Best Point

    public int GetBestPoint()
    {
        return PlayerPrefs.GetInt("bestPoint");
    }

    public void SetBestPoint()
    {
        // The best score is saved only when it is strictly beaten.
        if (GetPoint() > GetBestPoint())
        {
            PlayerPrefs.SetInt("bestPoint", GetPoint());
        }
    }

}
