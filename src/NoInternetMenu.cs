/*
 * Notice panel shown or hidden by toggling its GameObject, with a close handler that hides it.
 */
using UnityEngine;

public class NoInternetMenu : MonoBehaviourSingleton<NoInternetMenu> {

    public void OnShow(bool open)
    {
        gameObject.SetActive(open);
    }
    public void OnCloseClick()
    {
        OnShow(false);
    }

    
}
