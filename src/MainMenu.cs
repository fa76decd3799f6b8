using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Facebook;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using System.Text;
using System;
using System.Collections.Generic;


public class MainMenu : MonoBehaviour
{
    public bool hasUsername = false;
    public InputField usernameField;
    public GameObject playButton;
    public bool isLoggedIn;
    public Text usernameDisplay;
    public Text connectionInfo;

    public InputField usernameInput;
    public InputField passwordInput;

    // Use this for initialization
    void Start()
    {
        // Check if username has been logged in
        if (PlayerPrefs.HasKey("username"))
        {
            usernameInput.text = PlayerPrefs.GetString("username");
        }
        // The subscription stays for the life of this object, and the label updates on every
        // availability change.
        GS.GameSparksAvailable += OnGameSparksConnected;
    }


    void OnGameSparksConnected(bool _isConnected)
    {
        if (_isConnected)
        {
            // connectionInfo is optional here, so a missing label is skipped.
            if (connectionInfo)
                connectionInfo.text = "GameSparks Connected...";
        }
        else
        {
            if (connectionInfo)
                connectionInfo.text = "GameSparks Not Connected...";
        }
    }

    public void UserAuthentication_Bttn()
    {
        Debug.Log("Attempting User Login...");

        Debug.Log("User Name:" + usernameInput.text);

        new AuthenticationRequest()
            .SetUserName(usernameInput.text)
            .SetPassword(passwordInput.text)
            .Send((auth_response) => {
                //if no errors when logging in, start game
                if (!auth_response.HasErrors)
                {
                    connectionInfo.text = "GameSparks Authenticated...";
                    usernameDisplay.text = auth_response.DisplayName;
                    StartGame();
                }
                //Else if user not recognised, create new user
                //If password doesn't match, proceed no further
                else
                {
                    Debug.LogWarning(auth_response.Errors.JSON);
                    // Only an unrecognised user leads to registration. Any other error, such as a
                    // wrong password, is just logged.
                    if (auth_response.Errors.GetString("DETAILS") == "UNRECOGNISED")
                    {
                        Debug.Log("User Doesn't Exists, Registering User...");
                        // The typed username serves as both the login name and the display name.
                        new RegistrationRequest()
                            .SetDisplayName(usernameInput.text)
                            .SetUserName(usernameInput.text)
                            .SetPassword(passwordInput.text)
                            .Send((reg_response) => {
                                if (!reg_response.HasErrors)
                                {
                                    connectionInfo.text = "GameSparks Authenticated...";
                                    usernameDisplay.text = reg_response.DisplayName;

                                    StartGame();
                                }
                                else
                                {
                                    Debug.LogWarning(reg_response.Errors.JSON);
                                }

                            });
                    }
                }
            });
    }

    public void DeviceAuthentication_bttn()
    {
        Debug.Log("Attempting Device Authentication...");

        // Every device sign-in here uses the display name "Guest".
        new DeviceAuthenticationRequest()
            .SetDisplayName("Guest")
            .Send((auth_response) =>
            {
                if (!auth_response.HasErrors)
                {
                    connectionInfo.text = "GameSparks Authenticated...";
                    usernameDisplay.text = auth_response.DisplayName;

                    StartGame();

                }
                else
                {
                    Debug.LogWarning(auth_response.Errors.JSON);
                }
            });


    }

    public void FacebookConnect_bttn()
    {
        Debug.Log("Connecting Facebook With GameSparks...");
        //Check if Facebook SDK is loaded
        if (!FB.IsInitialized)
        {
            //Initialize Facebook SDK if not init, then connect once initialized.
            Debug.Log("Initializing Facebook...");
            // FB.Init calls ConnectFacebookToGameSparks when it finishes, so the login continues
            // from there.
            FB.Init(ConnectFacebookToGameSparks, null);
        }
        else
        {
            //Activate App and log into Facebook
            FB.ActivateApp();
            ConnectFacebookToGameSparks();
        }
    }

    void ConnectFacebookToGameSparks()
    {
        //if Facebook SDK is loaded we can now log in
        if (FB.IsInitialized)
        {
            //Activate App and log into Facebook
            FB.ActivateApp();
            Debug.Log("Logging Into Facebook...");
            // These are the read permissions requested at the Facebook login prompt.
            var perms = new List<string>() { "public_profile", "email", "user_friends" };

            FB.LogInWithReadPermissions(perms, result =>
            {
                //If we are successfully logged into Facebook
                if (FB.IsLoggedIn)
                {
                    Debug.Log("Logged In, Connecting GS via FB..");

                    //Create GameSparks request to connect Facebook being logged in
                    new FacebookConnectRequest()
                       .SetAccessToken(AccessToken.CurrentAccessToken.TokenString)
                       .SetDoNotLinkToCurrentPlayer(false)
                       .SetSwitchIfPossible(true)
                       .Send(fbauth_response =>
                       {
                           //If there are no errors, load level
                           if (!fbauth_response.HasErrors)
                           {
                               connectionInfo.text = "GameSparks Authenticated With Facebook...";
                               usernameDisplay.text = fbauth_response.DisplayName;

                               StartGame();

                           }
                           //If there are errors output errors
                           else
                           {
                               Debug.LogWarning(fbauth_response.Errors.JSON);
                           }
                       });
                }
                //Else not logged in to facebook, output error
                else
                {
                    Debug.LogWarning("Facebook Login Failed:" + result.Error);
                }
            });

        }
        else
        {
            //Run Button click again, but facebook not loaded
            FacebookConnect_bttn();
        }
    }

    //First Click Login" button
    public System.Collections.IEnumerator Login()
    {
        //wait 0.5 seconds, prevents gamesparks event actions messing up with each other
        yield return new WaitForSeconds(0.5f);
        Debug.Log("Authenticating Device...");
        new DeviceAuthenticationRequest()
            .SetDisplayName(usernameField.text)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Device Authenticated...");
                    isLoggedIn = true;

                }
                else
                {
                    Debug.Log("Error Authenticating Device...");
                    isLoggedIn = false;
                }
            });
    }


    /// <summary>
    /// Whatever is in usernameInput gets stored, even after a guest or Facebook sign-in. The next
    /// scene is build index 1.
    /// </summary>
    public void StartGame()
    {
        //save username of current player so when they log in again, it will remain
        PlayerPrefs.SetString("username", usernameInput.text);
        PlayerPrefs.Save();
        SceneManager.LoadSceneAsync(1);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void CheckUserName()
    {
        // A username made only of whitespace counts as empty and keeps the play button disabled.
        if (usernameField.text.Trim() != string.Empty)
        {
            hasUsername = true;
            playButton.GetComponent<Button>().interactable = true;
        }
        else
        {
            hasUsername = false;
            playButton.GetComponent<Button>().interactable = false;
        }
    }

}
