/*
 * Runs one level of the gameplay scene. Awake publishes this instance as a static singleton and
 * reads the chosen level index from PlayerPrefs. Start switches on that level's content, opening
 * cutscene, briefing and control buttons, and Update counts the level timer down. Public methods
 * such as ActionBtn_Fun, FinalGuards and the delayed end methods advance objectives or end the
 * level. The win, fail, skip and extra-time paths share the PlayerPrefs keys Cash, CurentLevel and
 * UnlockedLevel and end in a scene reload. The fail and pause panels push Time.timeScale near
 * zero, and it is restored to 1 before any timed reload.
 */
using DG.Tweening;
using Invector.vCharacterController;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so each load of the gameplay scene replaces it with that scene's
    /// GameManager.
    /// </summary>
    public static GameManager instance;

    [Header("Playables")]
    #region Main Game Playeables

    [Header("Objects & Prefabs")]
    #region Objects & Prefabs
    public Transform Car;
    public Transform CinemachineMainCam;
    public Transform Player;
    public Transform levels;
    public Transform playerCam;
    public Transform CarCam;
    public Transform WalkingStudents;
    public Material[] UniformMaterials;
    public Material nightSky;
    public Light DRLight;
    Rigidbody rb;
    #endregion

    [Header("UI Stuff")]
    #region UI Stuff
    public Transform driveBtn;
    public Transform ActionBtn;
    public Transform skipBtn;
    public Transform nextbtn;
    public Transform CarControls;
    public Transform playerCnt;
    public Transform GamePlayControls;
    public Transform CombatBtns;
    public Transform CrouchBtn;
    public Transform SprintBtn;
    public Transform GameWinPanel;
    public Transform GameFailedPanel;
    public Transform PausePanel;
    public Transform SkipPanel;
    public Transform ExtraTimePanel;
    public Transform loading;
    public Text timertxt, Earnings, MissionBrief, StartObjective;
    bool TimeoutPending = true;
    /// <summary>
    /// Countdown switch toggled by Timer_Stop and Timer_Start.
    /// </summary>
    bool TimeCounter = true;
    #endregion
   /// <summary>
   /// Level time limits in seconds, indexed by currentLevel and read once in Start.
   /// </summary>
   public float[] times;

    [Header("Player Components")]
    public Animator PlayerAnim;

    [Header("Boolians & Checks ,int,float,String")]
    #region Checks
    public string[] Tasks;
    public float Timer;
    [HideInInspector]
    public int currentLevel;
    /// <summary>
    /// kickMe counts signs already placed through ActionBtn_Fun; LastGuards_Died counts FinalGuards
    /// calls.
    /// </summary>
    public int kickMe, LastGuards_Died;
    /// <summary>
    /// Set on the first ExtraTimeFunction call and not cleared in this class, so extra time is
    /// offered once per scene load.
    /// </summary>
    bool extralivecheck;
    bool WalkToEnter=true;
    bool active;
    bool Entering, Exiting, Entered, Exited;
    bool driving;
    #endregion
    #endregion


    Conditioner Pl_Conditioner;

    #region Start,Update Method

    void Awake()
    {
        instance = this;
        // GetInt returns 0 when the key is absent, so a first launch starts at level 0.
        // LevelSelection.PlayLevel, Next and SkipYes write the same key.
        currentLevel = PlayerPrefs.GetInt("CurentLevel");
        rb = Player.GetComponent<Rigidbody>();
    }

    void Start()
    {

        PlayerAnim = Player.GetComponent<Animator>();
        Pl_Conditioner = Player.GetComponent<Conditioner>();
        TimelineManager.Instance.Init();


        #region FreeRoam 

        // Each child of levels holds one level's objects, picked by currentLevel.
        levels.GetChild(currentLevel).gameObject.SetActive(true);
        // Levels 0 to 8 each start their own opening cutscene through the action button's
        // TimelineController and set the briefing. Several stealth levels also turn on the crouch
        // button's first child, and fight levels show the combat buttons.
        if (currentLevel == 0)
        {
            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.TimeLine1;
            ActionBtn.GetComponent<TimelineController>().Play();
            MissionBrief.text = "Go and defend your Friend Before he Get Hurt!";
            WalkingStudents.gameObject.SetActive(false);
            CombatBtns.gameObject.SetActive(true);
        }
        else if (currentLevel == 1)
        {

            #region 
            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level2Start;
            ActionBtn.GetComponent<TimelineController>().Play();
            MissionBrief.text = "Chef is busy in cooking,,Go and steal the BreakFast!";

            #endregion
        }
        else if (currentLevel == 2)
        {
            #region 
            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level3SecurityCameras;
            ActionBtn.GetComponent<TimelineController>().Play();
            MissionBrief.text = "BeAware of the Security Cameras,,Put the 'kick-Me' sign on Students. ";
            CrouchBtn.GetChild(0).gameObject.SetActive(true);
            #endregion
        }

        else if (currentLevel == 3)
        {

            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level4Starting;
            ActionBtn.GetComponent<TimelineController>().Play();
            MissionBrief.text = " Remain in Crouching mode and Steal the Papers from Teacher's Desk. ";
            CrouchBtn.GetChild(0).gameObject.SetActive(true);
        }

        else if (currentLevel == 4)
        {
            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level5Starting;
            ActionBtn.GetComponent<TimelineController>().Play();
            MissionBrief.text = "Your junior is Waiting for his Lunch, Steal His Bag from him,Don't Get Caught!.";
            CrouchBtn.GetChild(0).gameObject.SetActive(true);
        }

        else if (currentLevel == 5)
        {
            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level6Start;
            ActionBtn.GetComponent<TimelineController>().Play();
            MissionBrief.text = "Mr. Ronald brought a new car, Go and puncher it.";
        }

        else if (currentLevel == 6)
        {
          
            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level7Starting;
            ActionBtn.GetComponent<TimelineController>().Play();
            MissionBrief.text = "Steal the Football in stealth mode and take it to your Friends at BasketBall Arena.";
            CrouchBtn.GetChild(0).gameObject.SetActive(true);
        }
        else if (currentLevel == 7)
        {
            #region 
            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level8Starting;
            ActionBtn.GetComponent<TimelineController>().Play();
            MissionBrief.text = "Another Gangster is Challenging you for fight, Teach him a Lesson.";
            CombatBtns.gameObject.SetActive(true);
            CrouchBtn.gameObject.SetActive(false);
            #endregion
        }
        else if (currentLevel == 8)
        {
            #region 
            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level9Starting;
            ActionBtn.GetComponent<TimelineController>().Play();
            MissionBrief.text = "The Guard was watching your evil doings in school,Now he is coming to fight with you,Beat Him.";
            CombatBtns.gameObject.SetActive(true);
            CrouchBtn.gameObject.SetActive(false);
            #endregion
        }
        else if (currentLevel == 9)
        {
            #region 
            // Level 9 has no opening cutscene, so the briefing panel is shown directly and the
            // orbit camera is restarted half a second in.
            Invoke("ReEnable_Cam", .5f);
            skipBtn.gameObject.SetActive(false);
            MissionBrief.transform.parent.gameObject.SetActive(true);
            MissionBrief.text = "Escape from the school before more guards arrive! ";
            CombatBtns.gameObject.SetActive(true);
            CrouchBtn.gameObject.SetActive(false);
            #endregion
        }
        else if (currentLevel > 0)
        {
            // Reached only for a currentLevel above 9. It moves the player to that level's first
            // child and hides level 0's content.
            Player.SetPositionAndRotation(levels.GetChild(currentLevel).GetChild(0).position, levels.GetChild(currentLevel).GetChild(0).rotation);

            levels.GetChild(0).gameObject.SetActive(false);
        }
        #endregion
        // times needs an entry for every level index in use; times[3] = 120 would start level 3 at
        // 2:00.
        Timer = times[currentLevel];
        timertxt.text = times[currentLevel].ToString();
        AdViewTest.instance.Hidee();
        GoogleAnalyticsV4.instance.LogScreen("Current Level : " + currentLevel);
    }

    /// <summary>
    /// Disabling then enabling OrbitCamera runs its OnDisable and then its OnEnable.
    /// </summary>
    void ReEnable_Cam()
    {
        playerCam.GetComponent<OrbitCamera>().enabled = false;
        playerCam.GetComponent<OrbitCamera>().enabled = true;
    }

    /// <summary>
    /// Counts defeated final guards. The second call, and any call after it, schedules level
    /// completion two seconds later.
    /// </summary>
    public void FinalGuards()
    {
        LastGuards_Died += 1;

        if (LastGuards_Died >= 2)
        {
            LevelUpAfterTime();
        }
    }
    #region Level2 Teacher KnockOut CutScene

    public void Play_CutScene()
    {
        StartCoroutine(Start_CutScene());
    }


    /// <summary>
    /// Waits two seconds of scaled time, then hands the Level1Ending cutscene to the action
    /// button's TimelineController.
    /// </summary>
    IEnumerator Start_CutScene()
    {
        yield return new WaitForSeconds(2f);

        ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level1Ending;
        ActionBtn.GetComponent<TimelineController>().Play();
    }

    #endregion

    /// <summary>
    /// Timer_Stop and Timer_Start only gate the countdown in Update; the displayed time keeps
    /// refreshing every frame.
    /// </summary>
    public void Timer_Stop()
    {
        TimeCounter = false;
    }

    public void Timer_Start()
    {
        TimeCounter = true;
    }

    /// <summary>
    /// Decrements by scaled delta time. While Pause or GameOver hold timeScale at 0.001, a 60 fps
    /// frame removes about 0.000017 s, so the clock effectively freezes.
    /// </summary>
    void Update()
    {
        // An open win panel stops the countdown even when TimeCounter is true.
        if (!GameWinPanel.gameObject.activeInHierarchy)
        {
            if (TimeCounter)
            {
                Timer -= Time.deltaTime;
            }
        }
          

        // For Timer 75.4 this gives "1" and "15". Seconds are truncated like the minutes and padded,
        // so 65 shows "1:05" and 59.6 shows "0:59".
        string minutes = ((int)Timer / 60).ToString();
        string seconds = ((int)Timer % 60).ToString("00");

        // Fires once per expiry: TimeoutPending is cleared here and stays false until extra time is
        // granted.
        if (Timer <= 0 && TimeoutPending)
        {
            timertxt.text = "0:00";
            Timer = 0;
            GameOver();
            AudioListener.volume = 0;
            TimeoutPending = false;

        }
        else
        {
            // Below ten seconds the text turns red; at 9.8 it reads 0:09 in red.
            if (Timer < 10)
            {
                timertxt.color = Color.red;
            }
            timertxt.text = minutes + ":" + seconds;
        }




    }

    #endregion



    public void SetPlayerPositionRotation(Transform t)
    {
        Player.gameObject.SetActive(true);
        Player.SetPositionAndRotation(t.position, t.rotation);

    }
    #region Level Complete, Next, Pause, Resume, Restart, Menu, GameOver, SkipOpen, SkipYes, Loading

    /// <summary>
    /// Rewards 300 cash, may unlock the next level, then shows the win panel. With no Cash key yet
    /// the balance is seeded to 300 and the block below adds 300 more, giving 600. With 900 saved
    /// it becomes 1200.
    /// </summary>
    public void LevelCompletefunction()
    {
        if (!PlayerPrefs.HasKey("Cash"))
        {
            PlayerPrefs.SetInt("Cash", 300);
        }
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 300);
        }
        // Only winning the highest unlocked level unlocks a new one. CurentLevel 3 with
        // UnlockedLevel 3 gives 4, while replaying level 1 leaves UnlockedLevel unchanged.
        if (PlayerPrefs.GetInt("CurentLevel") == PlayerPrefs.GetInt("UnlockedLevel"))
        {
            PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
        }

        LevelCompleteStuff();
    }

    void LevelCompleteStuff()
    {
        // Level 9 is the last, so its win panel gets no Next button.
        if (PlayerPrefs.GetInt("CurentLevel") == 9)
        {
            nextbtn.gameObject.SetActive(false);
        }
        GameWinPanel.gameObject.SetActive(true);
        // Returns time to normal speed, undoing the 0.001 scale that Pause and GameOver set.
        Time.timeScale = 1;
        AddsCalling.LevelCompleted();
        GoogleAnalyticsV4.instance.LogScreen("Completed Level : " + currentLevel);

    }

    public void Next()
    {
        // Cancels any pending Invoke of Next on this component before the reload.
        CancelInvoke("Next");
        // Capped at 9, so Next on the last level reloads level 9.
        if (PlayerPrefs.GetInt("CurentLevel") < 9)
        {
            PlayerPrefs.SetInt("CurentLevel", PlayerPrefs.GetInt("CurentLevel") + 1);
        }
        Restart();

    }

    /// <summary>
    /// Slows time to a thousandth instead of zero and mutes all audio; Resume restores both.
    /// </summary>
    public void Pause()
    {
        AudioListener.volume = 0;
        Time.timeScale = 0.001f;
        PausePanel.gameObject.SetActive(true);
        AddsCalling.Pause();
    }

    public void Resume()
    {
        AudioListener.volume = 1;
        Time.timeScale = 1;
        PausePanel.gameObject.SetActive(false);
    }

    public void Restart()
    {
     
        // Time is reset before the coroutine because WaitForSeconds counts scaled time. At 0.001
        // its 2.5 s wait would last 2500 real seconds.
        Time.timeScale = 1;
        StartCoroutine(Loading("GamePlay"));
   
    }

    public void Menu()
    {
    
        Time.timeScale = 1;
        AudioListener.volume = 1;
        loading.gameObject.SetActive(true);
        StartCoroutine(Loading("Main Menu"));

    }


    /// <summary>
    /// Shows the fail panel and slows time to 0.001. Restart and Menu set timeScale back to 1
    /// before reloading.
    /// </summary>
    public void GameOver()
    {
        GameFailedPanel.gameObject.SetActive(true);
        Time.timeScale = 0.001f;
        AddsCalling.LevelFailed();
        GoogleAnalyticsV4.instance.LogScreen("Failed Level : " + currentLevel);

    }

    public void SkipOpen()
    {
        SkipPanel.gameObject.SetActive(true);

    }

    /// <summary>
    /// Skipping needs a network connection. Offline it only calls AddsCalling.RewardedVideo and the
    /// level carries on.
    /// </summary>
    public void SkipYes()
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // At level 9 the index stays put and the current scene simply reloads.
            if (PlayerPrefs.GetInt("CurentLevel") < 9)
            {
                PlayerPrefs.SetInt("CurentLevel", PlayerPrefs.GetInt("CurentLevel") + 1);
                // As on a win, only skipping the highest unlocked level unlocks the next.
                if (PlayerPrefs.GetInt("CurentLevel") > PlayerPrefs.GetInt("UnlockedLevel"))
                {
                    PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
                }
            }
            Time.timeScale = 1;
            loading.gameObject.SetActive(true);
            // Reloads the active scene synchronously; Awake then reads the updated CurentLevel.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        AddsCalling.RewardedVideo();
    }

    /// <summary>
    /// Shows the loading overlay and waits 2.5 s of scaled time. It then restores time and audio
    /// and loads levelName synchronously.
    /// </summary>
    IEnumerator Loading(string levelName)
    {
        Time.timeScale = 1f;
        loading.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        Time.timeScale = 1;
        AudioListener.volume = 1;
        if (PlayerPrefs.GetInt("isAdsoff") == 0 && levelName != "Main Menu")
        {
            SceneManager.LoadScene(levelName);
        }
        else
        {
            SceneManager.LoadScene(levelName);
        }
    }
    #endregion




    #region Extra Time Functions
    /// <summary>
    /// The first call opens the extra-time panel. Any later call in the same scene goes straight to
    /// GameOver.
    /// </summary>
    public void ExtraTimeFunction()
    {
        if (extralivecheck == false)
        {
            ExtraTimePanel.gameObject.SetActive(true);
            extralivecheck = true;
        }
        else
        {
            GameOver();
        }
    }


    public void ExtraTimeYes()
    {
        ExtraTimePanel.gameObject.SetActive(false);
        // Adds 30 s and re-arms TimeoutPending so the next expiry can fire again.
        Timer = Timer + 30;
        Time.timeScale = 1;
        AudioListener.volume = 1;
        TimeoutPending = true;
    }


    /// <summary>
    /// Declining sets timeScale to 1, then GameOver sets it back to 0.001.
    /// </summary>
    public void ExtraTimeNo()
    {
        Time.timeScale = 1;
        ExtraTimePanel.gameObject.SetActive(false);
        GameOver();
    }

    #endregion
    #region Free Cash & Coin functions

    /// <summary>
    /// Adds 300 to the saved cash and refreshes the Earnings label. GetInt yields 0 when no Cash is
    /// stored, so a first grant shows 300.
    /// </summary>
    public void FreeCash_Fun()
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 300);
        Earnings.text = PlayerPrefs.GetInt("Cash").ToString();
    }





    #endregion


    public void Mat_ChangeFun(int i)
    {

    }

    /// <summary>
    /// Performs the interaction for the object held in the Conditioner's colObj, matched by
    /// GameObject name. Pickups switch off their map marker, show the carried copy on the player
    /// and enable child 2 of the current level. TrayDrop and CameraRay are checked in separate ifs,
    /// but a name matches one branch at most. The action button is hidden at the end in every case.
    /// </summary>
    public void ActionBtn_Fun()
    {

        if (Pl_Conditioner.colObj.name == "Tray")
        {
            Pl_Conditioner.colObj.GetComponent<MapMarker>().isActive = false;
            Pl_Conditioner.Trays.gameObject.SetActive(true);
            PlayerAnim.SetBool("Carrying", true);
            levels.GetChild(currentLevel).GetChild(2).gameObject.SetActive(true);
            Pl_Conditioner.colObj.gameObject.SetActive(false);
            MissionBrief.text = "now take it and place it on the table ";
        }

        else if (Pl_Conditioner.colObj.name == "KickMe")
        {

            PlayerAnim.SetTrigger("Handpick");
            Pl_Conditioner.colObj.transform.GetChild(0).gameObject.SetActive(true);
            Pl_Conditioner.colObj.transform.GetChild(1).gameObject.SetActive(false);
            // With kickMe at 0, the first sign reveals the next target as the parent's child 1 and
            // is counted. The next placement completes the level after two seconds.
            if (kickMe < 1)
            {
                MissionBrief.text = "now put it at the back of other student! ";

                Pl_Conditioner.colObj.transform.parent.GetChild(1).gameObject.SetActive(true);
                Pl_Conditioner.colObj.GetComponent<MapMarker>().isActive = false;
                kickMe = kickMe + 1;
            }
            else
            {
                Invoke("LevelCompletefunction", 2);
            }
            Pl_Conditioner.colObj.GetComponent<BoxCollider>().enabled = false;
        }
        else if (Pl_Conditioner.colObj.name == "Paper")
        {
            Pl_Conditioner.colObj.GetComponent<MapMarker>().isActive = false;
            MissionBrief.text = "now,Exit the class and reach the Basket-ball Play Ground. ";
            PlayerAnim.SetTrigger("Handpick");
            Pl_Conditioner.Paper.gameObject.SetActive(true);
            levels.GetChild(currentLevel).GetChild(2).gameObject.SetActive(true);
            // Picking up while not crouching plays the caught cutscene, but the item is still
            // taken; the Bag and Ball branches work the same way.
            if (!vThirdPersonController.instance.isCrouching)
            {
                ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level4TeacherCaught;
                ActionBtn.GetComponent<TimelineController>().Play();
            }

            Pl_Conditioner.colObj.gameObject.SetActive(false);

        }

        else if (Pl_Conditioner.colObj.name == "Bag")
        {
            Pl_Conditioner.colObj.GetComponent<MapMarker>().isActive = false;
            MissionBrief.text = "now,Exit the Cafeteria and Reach at the point Outside. ";

            PlayerAnim.SetTrigger("Handpick");
            Pl_Conditioner.Bag.gameObject.SetActive(true);
            levels.GetChild(currentLevel).GetChild(2).gameObject.SetActive(true);
            if (!vThirdPersonController.instance.isCrouching)
            {
                ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level5StudentCaught;
                ActionBtn.GetComponent<TimelineController>().Play();
            }
            Pl_Conditioner.colObj.gameObject.SetActive(false);

        }

        else if (Pl_Conditioner.colObj.name == "Ball")
        {
            Pl_Conditioner.colObj.GetComponent<MapMarker>().isActive = false;
            MissionBrief.text = "Now go at the BasketBall Arena. ";
            PlayerAnim.SetTrigger("Handpick");
            Pl_Conditioner.Ball.gameObject.SetActive(true);
            levels.GetChild(currentLevel).GetChild(2).gameObject.SetActive(true);
            if (!vThirdPersonController.instance.isCrouching)
            {
                ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level7Caught;
                ActionBtn.GetComponent<TimelineController>().Play();
            }

            Pl_Conditioner.colObj.gameObject.SetActive(false);

        }

        else if (Pl_Conditioner.colObj.name == "TeacherCar")
        {


            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.level6Ending;
            ActionBtn.GetComponent<TimelineController>().Play();

            Pl_Conditioner.colObj.transform.GetChild(0).gameObject.SetActive(true);
            Pl_Conditioner.colObj.GetComponent<BoxCollider>().enabled = false;
        }

        if (Pl_Conditioner.colObj.name == "TrayDrop")
        {
            Pl_Conditioner.Trays.gameObject.SetActive(false);
            Pl_Conditioner.colObj.transform.GetChild(0).gameObject.SetActive(true);
            Pl_Conditioner.colObj.transform.GetChild(1).gameObject.SetActive(false);
            MissionBrief.text = "Chef got Alerted!! Defend yourSelf! ";
            ActionBtn.GetComponent<TimelineController>().Cutscene = Cutscene.Level2Cheff;
            ActionBtn.GetComponent<TimelineController>().Play();
            Pl_Conditioner.colObj.GetComponent<BoxCollider>().enabled = false;
            CombatBtns.gameObject.SetActive(true);
        }

        // A camera sighting enables child 4 of the current level and fails the level two seconds
        // later.
        if (Pl_Conditioner.colObj.name == "CameraRay")
        {
            levels.GetChild(currentLevel).GetChild(4).gameObject.SetActive(true);
            Invoke("GameOver", 2f);
        }
        ActionBtn.gameObject.SetActive(false);

    }

    /// <summary>
    /// Invoke counts scaled time, so these two-second delays stretch while time is slowed.
    /// </summary>
    public void LevelUpAfterTime()
    {
        Invoke("LevelCompletefunction", 2f);
    }

    public void LevelFailedAfterTime()
    {
        Invoke("GameOver", 2);
    }

}
