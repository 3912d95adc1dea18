/*
 * Fades the menu in and out through its Animator. A level load is allowed only after a hide that
 * this script asked for has finished.
 */
using UnityEngine;

public class MenuFadeInOut : MonoBehaviour
{
    private bool isMenuShowing;

	// Use this for initialization
	void Start ()
    {
        isMenuShowing = true;
        // Right after loading, the Reveal animation is skipped.
        if(!GameManager.isJustLoaded)
        {
            GetComponent<Animator>().SetTrigger("Reveal");
        }
	}

    public void HideMenu()
    {
        isMenuShowing = false;
        GetComponent<Animator>().SetTrigger("Hide");
    }

    public void MenuHidden()
    {
        // MenuHidden calls ReadyToLoadLevel only after HideMenu has cleared the flag, so reaching
        // MenuHidden any other way does not start loading.
        if(!isMenuShowing)
        {
            GameManager.ReadyToLoadLevel();
        }
    }
}
