/*
 * Gates the start of the game on network reachability. With a connection, Start loads the main
 * menu after 1.5 s; offline it shows Alert, and Update keeps showing it while offline. If a
 * connection appears later, Update reloads this Splash scene once. The load flag, set as
 * LoadingScene begins, stops repeats. Pausing the app quits it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    public GameObject Alert;
    bool load = false;
    AsyncOperation operation;
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Alert.SetActive(true);
        }
        
        else
        {
            StartCoroutine(LoadingScene("Main Menu", 1.5f));
        }

    }

    private void Update()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (!load)
            {
                StartCoroutine(LoadingScene("Splash", 0));
            }
        }
        else
        {
            Alert.SetActive(true);
        }
    }

    IEnumerator LoadingScene(string scene, float timer)
    {
        load = true;
        Alert.SetActive(false);
        yield return new WaitForSeconds(timer);
        operation = SceneManager.LoadSceneAsync(scene);
        while (!operation.isDone)
        {
            yield return null;
        }
    }


    void OnApplicationPause(bool pause)
    {
        if (pause)
            Application.Quit();
    }

    public void Quit()
    {
        Application.Quit();
    }

}
