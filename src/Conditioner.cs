using UnityEngine;

/// <summary>
/// On the player: remembers the object it touches for the action button, and holds the props
/// shown in its hands.
/// </summary>
public class Conditioner : MonoBehaviour
{
    public GameObject colObj;
    public GameObject Trays, Paper, Bag, Ball;

    void OnTriggerEnter(Collider other)
    {
        colObj = other.gameObject;
        GameManager.instance.ActionBtn.gameObject.SetActive(true);
    }

    void OnTriggerExit(Collider other)
    {
        GameManager.instance.ActionBtn.gameObject.SetActive(false);
    }
}
