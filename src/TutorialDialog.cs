/*
 * Hides its game object on wake, so the dialog starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialDialog : MonoBehaviour
{
    public void Awake()
    {
        this.gameObject.SetActive(false);
    }
}
