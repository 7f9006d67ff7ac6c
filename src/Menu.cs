/*
 * Handles the main menu, where each button plays a click sound first. Play loads the level-select
 * scene after a 1.5 s pause with a percentage readout. Two buttons open external store pages, and
 * FreeCash_Fun adds 300 to the saved cash.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public GameObject loading;
    public Text LoadingText, CashText;
    
    AsyncOperation asynLoading;
    AudioSource myAudio;

    void Start()
    {
        // Needs an AudioSource on the same GameObject; PlayAudio uses it for every button.
        myAudio = GetComponent<AudioSource>();
        AdViewTest.instance.ShowBannerTop();
        GoogleAnalyticsV4.instance.LogScreen("Menu");
    }
    public void PlayAudio()
    {
        myAudio.Play();
    }

    public void Play()
    {
        PlayAudio();
        loading.SetActive(true);
        StartCoroutine(Loading("LevelSelection"));
        AddsCalling.Play();
    }
    public void MoreGames()
    {
        PlayAudio();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
    }

    public void RateUs()
    {
        PlayAudio();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    IEnumerator Loading(string levelName)
    {
         // The 1.5 s wait uses scaled time and comes before loading starts. Progress is divided by
         // 0.9 because async loads halt there until the scene activates.
         yield return new WaitForSeconds(1.5f);
      AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
      while (!operation.isDone)
      {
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
