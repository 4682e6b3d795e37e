/*
 * Wraps the Facebook SDK in one persistent component for feed posting, Graph API reads, canvas
 * sizing and screenshot upload. A feed request made while logged out is held in m_feedCallBack and
 * starts init, then login. LoginCallback replays CallFBFeed once login succeeds, and CallFBFeed
 * clears the held callback before posting, so a later login does not post again. Screenshots are
 * captured at the end of a frame in a coroutine and sent as a PNG form upload to the user's
 * photos.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class FBManager : MonoBehaviour {
	
	public bool CenterVertical = false;
	
	// Feed content
	public string FeedToId = string.Empty;
	public string FeedLink = string.Empty;
	public string FeedLinkName = string.Empty;
	public string FeedLinkCaption = string.Empty;
	public string FeedLinkDescription = string.Empty;
	public string FeedPicture = string.Empty;
	public string FeedMediaSource = string.Empty;
	public string FeedActionName = string.Empty;
	public string FeedActionLink = string.Empty;
	public string FeedReference = string.Empty;
	
	// Feed properties
	public string Width = "800";
	public string Height = "600";
	public bool CenterHorizontal = true;
    public string Top = "10";
	public string Left = "10";
	
    private Dictionary<string, string[]> feedProperties = null;
    private FacebookDelegate m_feedCallBack;
    private static FBManager s_Instance = null;    

    /// <summary>
    /// Lazily spawns the component from a prefab loaded through Resources. Awake on that copy also
    /// sets s_Instance, so both paths point at the same object.
    /// </summary>
    public static FBManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject prefab = GameObject.Instantiate(Resources.Load("[FBManager]")) as GameObject;
                s_Instance = prefab.GetComponent<FBManager>();
            }
            return s_Instance;
        }
    }
    

	void Awake(){
		s_Instance = this;

        DontDestroyOnLoad(gameObject);
	}

    public void CallFBFeed(FacebookDelegate CallBack)
    {
        if (!FB.IsLoggedIn)
        {
            m_feedCallBack = CallBack;
            CallFBInit();
        }
        else
        {
            m_feedCallBack = null;
            // feedProperties is not assigned anywhere in this class, so it reaches the SDK as
            // null.
            FB.Feed(
                FeedToId,
                FeedLink,
                FeedLinkName,
                FeedLinkCaption,
                FeedLinkDescription,
                FeedPicture,
                FeedMediaSource,
                FeedActionName,
                FeedActionLink,
                FeedReference,
                feedProperties,
                CallBack);
        }
    }

	public void CallFBAPI(string ApiQuery, FacebookDelegate CallBack){
	
		FB.API(ApiQuery, Facebook.HttpMethod.GET, CallBack);
		
	}

    public void CallCanvasSetResolution()
    {
        // int.TryParse writes 0 on failure, so each failed parse sets its default again: a Width
        // of "abc" gives 800, not 0.
        int width = 800, height = 600;
		if (!int.TryParse(Width, out width)) width = 800;
		if (!int.TryParse(Height, out height)) height = 600;

        float top = 0, left = 0;
		// Top and Left have no fallback, so a failed parse leaves 0, the value float.TryParse
		// writes on failure.
		float.TryParse(Top, out top);
		float.TryParse(Left, out left);

		// set the canvas width & height, and alignment
        if (CenterHorizontal && CenterVertical)
        {
            FB.Canvas.SetResolution(width, height, false, 0, new FBScreen.Layout[] { FBScreen.CenterVertical(), FBScreen.CenterHorizontal() });
        }
        else if (CenterHorizontal)
        {
            FB.Canvas.SetResolution(width, height, false, 0, new FBScreen.Layout[] { FBScreen.Top(top), FBScreen.CenterHorizontal() });
        }
        else if (CenterVertical)
        {
            FB.Canvas.SetResolution(width, height, false, 0, new FBScreen.Layout[] { FBScreen.CenterVertical(), FBScreen.Left(left) });
        }
        else
        {
            FB.Canvas.SetResolution(width, height, false, 0, new FBScreen.Layout[] { FBScreen.Top(top), FBScreen.Left(left) });
        }
    }

    public void TakeNuploadScreenshot(FacebookDelegate CallBack)
    {
        StartCoroutine(TakeScreenshot(CallBack));
    }

    public IEnumerator TakeScreenshot(FacebookDelegate CallBack)
    {
        // Waiting for the end of the frame lets rendering finish, so ReadPixels copies a fully
        // drawn screen.
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screem contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply runs before encoding. The texture is destroyed right after, because only the PNG
        // bytes are used from here on.
        tex.Apply();
        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, string.Format("Selector_{0}.png",DateTime.Now.ToString()));
        wwwForm.AddField("message", "herp derp.  I did a thing!  Did I do this right?");

        // Unlike CallFBFeed, this posts without checking login first.
        FB.API("me/photos", Facebook.HttpMethod.POST, CallBack, wwwForm);
    }

    /// <summary>
    /// Initializes the SDK only once. Once it is initialized, this goes straight to login, and
    /// OnInitComplete leads to login as well.
    /// </summary>
    public void CallFBInit()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete, OnHideUnity);        
        }
        else
        {
            CallFBLogin();
        }       
    }

    public void OnInitComplete()
    {
        CallFBLogin();
    }

    public void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    public void CallFBLogin()
    {
        // Asks for email and publish_actions permissions; the outcome arrives in LoginCallback.
        FB.Login("email,publish_actions", LoginCallback);
    }

    public void LoginCallback(FBResult result)
    {
        // An error or a cancellation only logs, leaving any held feed callback in place for a
        // later successful login.
        if (result.Error != null)
        {
            Debug.LogError("Login Error:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled by Player");
        }
        else
        {
            Debug.Log("Login was successful!");

            // The replayed CallFBFeed now takes the logged-in branch, which clears the held
            // callback and posts.
            if (m_feedCallBack != null)
            {
                CallFBFeed(m_feedCallBack);
            }            
        }
    }

    public void CallFBLogout()
    {
        FB.Logout();
    }

}
