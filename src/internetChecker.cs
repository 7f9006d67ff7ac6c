using UnityEngine;
/// <summary>
/// Shows the alert canvas every frame the device reports no network and hides it otherwise.
/// </summary>
public class internetChecker : MonoBehaviour
{

    public GameObject AlertCanvas;
    // Update is called once per frame
    void Update()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AlertCanvas.gameObject.SetActive(true);
        }
        else
        {
            AlertCanvas.gameObject.SetActive(false);
        }
    }

    // Application Quit
    public void Quit()
    {
        Application.Quit();         // Application Quit 
    }
}
