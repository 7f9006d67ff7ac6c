/*
 * Drives the level-select screen. Start unlocks the buttons up to the saved UnlockedLevel. A level
 * button records its index under CurentLevel for the gameplay scene and reveals the play button.
 * Play_Fun and BackButton load the next scene asynchronously while a percentage is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
     int unlockLevelNum,selectedLevel=1;
    public GameObject loading;
    public Text LoadingText, CashText,description;

    public Transform levels, PlayBtn;
    public string[] tasks;
    AsyncOperation asynLoading;
    void Start()
    {
        // This is 0 when the key is absent, so a fresh install opens only level 0 and shows its
        // task.
        unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
        if (unlockLevelNum == 0)
        {
            description.text = tasks[unlockLevelNum];
        }
        // Enables buttons 0 through UnlockedLevel inclusive and hides each one's lock image (child
        // 1). UnlockedLevel 2 opens three buttons; once the last level is won, all of them.
        for (int i = 0; i <= unlockLevelNum && i < levels.GetChild(0).childCount; i++)
        {
            levels.GetChild(0).GetChild(i).GetComponent<Button>().interactable = true;
            levels.GetChild(0).GetChild(i).GetChild(1).GetComponent<Image>().enabled = false;         
        }

        GoogleAnalyticsV4.instance.LogScreen("Level_Selection");
    }


    public void BackButton()
    {
        loading.gameObject.SetActive(true);
        StartCoroutine(Loading("Main Menu"));
    }

    /// <summary>
    /// lvl indexes tasks, so tasks needs one entry per level button. Save writes the choice to disk
    /// before any scene change.
    /// </summary>
    public void PlayLevel(int lvl)
    {
        PlayerPrefs.SetInt("CurentLevel", lvl);
        description.text = tasks[lvl];
        PlayBtn.gameObject.SetActive(true);
        PlayerPrefs.Save();
    }
    public void Play_Fun()
    {
        loading.SetActive(true);
        StartCoroutine(Loading("GamePlay"));
    }
    IEnumerator Loading(string levelName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
        while (!operation.isDone)
        {
            // Async load progress stops at 0.9 until the scene activates, so dividing by 0.9 maps
            // it onto 0 to 100 percent; 0.45 shows 50%.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            LoadingText.text = (progress * 100).ToString("f0") + "%";
            yield return null;
        }
        yield return asynLoading;
    }


    public void FreeCash_Fun()
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 300);
        CashText.text = PlayerPrefs.GetInt("Cash").ToString();
    }
}
