using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookSDK : MonoBehaviour
{
    /// <summary>
    /// Initializes the SDK only once per app run; later scene loads just log another activation.
    /// </summary>
    void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Pauses the game with timeScale 0 while a Facebook overlay hides it, and restores normal
    /// speed when it returns.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Does nothing if already logged in, so no AuthCallback is raised in that case.
    /// </summary>
    public void LoginWithFacebook()
    {
        if (!FB.IsLoggedIn)
        {
            var permissions = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(permissions, AuthCallback);
        }
    }

    // Responsible for dealing with the callback provided by the Facebook SDK login call
    void AuthCallback(ILoginResult result)
    {
        // Checks login state rather than the result, so any failure that leaves the user logged
        // out is reported as a cancellation.
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }
}
