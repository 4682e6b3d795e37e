/*
 * Wraps a Twitter plugin for posting a status through a popup, handling login first when needed.
 * One persistent instance, spawned from a prefab or set in Awake, listens to the plugin's static
 * events while enabled. PostStatusUpdate stores the caller's callback. When not logged in, it also
 * stores the message and opens the login dialog; loginSucceeded then calls PostStatusUpdate again
 * with that message, which now opens the popup. Request results reach the stored callback as an
 * empty string for success or as an error message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class TWManager : MonoBehaviour
{
    public string CONSUMER_KEY = "YOUR_CONSUMER_KEY";
    public string CONSUMER_SECRET = "YOUR_CONSUMER_SECRET";

    private Action<string> m_postCallBack;

    private static TWManager s_Instance = null;
    private string m_messageTemp = string.Empty;

    public static TWManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject prefab = GameObject.Instantiate(Resources.Load("[TWManager]")) as GameObject;
                s_Instance = prefab.GetComponent<TWManager>();
            }
            return s_Instance;
        }
    }

    void Awake()
    {
        s_Instance = this;

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
    /// disabled component. The plugin is initialized with the configured keys on every enable.
    /// </summary>
    void OnEnable()
    {
        TwitterManager.loginSucceededEvent += loginSucceeded;
        TwitterManager.loginFailedEvent += loginFailed;
        TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
        TwitterManager.requestDidFailEvent += requestDidFailEvent;
        TwitterManager.tweetSheetCompletedEvent += tweetSheetCompletedEvent;

        TwitterCombo.init(CONSUMER_KEY, CONSUMER_SECRET);
    }


    void OnDisable()
    {
        TwitterManager.loginSucceededEvent -= loginSucceeded;
        TwitterManager.loginFailedEvent -= loginFailed;
        TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
        TwitterManager.requestDidFailEvent -= requestDidFailEvent;
        TwitterManager.tweetSheetCompletedEvent -= tweetSheetCompletedEvent;
    }

    private void loginSucceeded(string username)
    {
        Debug.Log("Successfully logged in to Twitter: " + username);

        // Replays the post saved while logged out. Since the login now holds, this opens the
        // popup.
        PostStatusUpdate(m_messageTemp, m_postCallBack);
    }


    private void loginFailed(string error)
    {
        Debug.Log("Twitter login failed: " + error);
    }

    private void requestDidFailEvent(string error)
    {
        Debug.Log("requestDidFailEvent: " + error);

        // The raw error text goes to the same callback that receives request error messages.
        if (m_postCallBack != null)
            m_postCallBack(error);
    }

    /// <summary>
    /// A null result, or no callback yet, calls nothing. Otherwise the JSON is read (a list, such
    /// as the timeline, has no errors), and the callback gets an empty string on success or the
    /// first error's message.
    /// </summary>
    private void requestDidFinishEvent(object result)
    {
        if (result != null && m_postCallBack != null)
        {
            Result twResult = result is System.Collections.IList ? new Result() : LitJson.JsonMapper.ToObject<Result>(result.ToString());

            if (twResult.errors == null || twResult.errors.Length == 0)
            {
                m_postCallBack(string.Empty);
            }
            else
            {
                m_postCallBack(twResult.errors[0].message);
            }
        }
    }

    /// <summary>
    /// Matches the errors array of a Twitter API error response, each entry with a code and a
    /// message.
    /// </summary>
    public class Result
    {
        public Error[] errors;

        public class Error
        {
            public int code;
            public string message;
        }
    }

    private void tweetSheetCompletedEvent(bool didSucceed)
    {
        Debug.Log("tweetSheetCompletedEvent didSucceed: " + didSucceed);
    }


    void completionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            Debug.Log(result.ToString());
        }
    }


    public void PostStatusUpdate(string message, Action<string> callBack)
    {
        if (TwitterCombo.isLoggedIn())
        {
            // The callback is kept after use, so it also receives the results of later requests,
            // such as CustomRequest's.
            m_postCallBack = callBack;

            UIPopUpTwitter popupUI = UIManager.Instance.GetPopupUI<UIPopUpTwitter>();
            popupUI.Open(message);
        }
        else
        {
            m_messageTemp = message;
            m_postCallBack = callBack;            
            // Normally you'd want to verify if connected with verifyCredentials first
            TwitterCombo.showLoginDialog();
        }
    }

    public void LogOut()
    {
        TwitterCombo.logout();
    }

    public void CustomRequest()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Asks for the two newest home timeline entries; requestDidFinishEvent treats a list
        // response as success.
        parameters.Add("count", "2");

        TwitterCombo.performRequest("GET", "1.1/statuses/home_timeline.json", parameters);
    }


}
