using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// Talks to the game server: POST &lt;GameServer&gt;/api/&lt;req&gt; with {"args": [...]}, answered
/// with {"result": n, ...}. A result of 0 applies the answer's changes to MyData; any other result
/// changes nothing and shows the ErrorCode table's text. The callback gets the result either way.
/// </summary>
public class NetManager : MonoBehaviour
{
	/// <summary>
	/// The result given when the server could not be reached or its answer not read.
	/// </summary>
	public const int RESULT_NETWORK_ERROR = -10000;
	/// <summary>
	/// MessageBox's first argument for a list of mails (take all).
	/// </summary>
	public const int MAIL_TAKE_ALL = -8;

	static NetManager m_instance = null;
	public static NetManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("NetManager");
				m_instance = go.AddComponent<NetManager>();
				DontDestroyOnLoad(go);
			}
			return m_instance;
		}
	}

	public void Send(eReq req, Action<int> callback = null, params object[] args)
	{
		StartCoroutine(CT_Send(req, callback, _MakeBody(req, args)));
	}

	IEnumerator CT_Send(eReq req, Action<int> callback, string body)
	{
		string url = string.Format("{0}/api/{1}", SelectorData.GD.Server.GameServer, req);
		Debug.Log(string.Format("[Net] {0} {1}", url, body));

		int result = RESULT_NETWORK_ERROR;
		JsonData answer = null;

		using (WWW www = new WWW(url, Encoding.UTF8.GetBytes(body)))
		{
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				try
				{
					answer = JsonMapper.ToObject(www.text);
					result = MyData.ToInt(answer["result"]);
				}
				catch (Exception e)
				{
					Debug.LogError(string.Format("[Net] {0} bad answer: {1}", req, e.Message));
					answer = null;
				}
			}
			else
			{
				Debug.LogError(string.Format("[Net] {0} error: {1}", req, www.error));
			}
		}

		if (result == 0)
			_Apply(req, answer);
		else
			_ShowError(result);

		if (callback != null)
			callback(result);
	}

	/// <summary>
	/// The request body. MessageBox's take-all forms (a List of idx, or -8 with Allmail_idxData[])
	/// become one form: [-8, [{"idx": n}, ...]].
	/// </summary>
	string _MakeBody(eReq req, object[] args)
	{
		if (req == eReq.MessageBox && args.Length == 1 && args[0] is IEnumerable<long>)
		{
			List<Repo.MessageBox_CS.Allmail_idxData> list = new List<Repo.MessageBox_CS.Allmail_idxData>();
			foreach (long idx in (IEnumerable<long>)args[0])
			{
				Repo.MessageBox_CS.Allmail_idxData row = new Repo.MessageBox_CS.Allmail_idxData();
				row.idx = idx;
				list.Add(row);
			}
			args = new object[] { MAIL_TAKE_ALL, list.ToArray() };
		}

		JsonWriter writer = new JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName("args");
		writer.WriteArrayStart();
		foreach (object arg in args)
		{
			// An enum goes by its name; LitJson would write its number.
			if (arg is Enum)
				writer.Write(arg.ToString());
			else
				JsonMapper.ToJson(arg, writer);
		}
		writer.WriteArrayEnd();
		writer.WriteObjectEnd();
		return writer.ToString();
	}

	void _Apply(eReq req, JsonData answer)
	{
		MyData myData = SelectorData.MyData;

		switch (req)
		{
			case eReq.GetUserInfo:
				myData.SetUserInfo(answer["user"]);
				break;

			case eReq.MessageBox:
				myData.Apply(answer);
				myData.SetTakenMessages(answer["taken_mails"]);
				break;

			case eReq.StartGacha:
			case eReq.CardStore:
				myData.Apply(answer);
				List<long> drawn = new List<long>();
				foreach (JsonData dbIdx in answer["drawn"])
					drawn.Add(MyData.ToLong(dbIdx));
				myData.SetGatChaCards(drawn, (GATCHA_TYPE)Enum.Parse(typeof(GATCHA_TYPE), (string)answer["gatcha_type"]));

				if (UIManager.Instance != null)
					UIManager.Instance.ChangeScene(SCENE_TYPE.UIGatCha);
				break;

			default:
				myData.Apply(answer);
				break;
		}
	}

	/// <summary>
	/// The ErrorCode table's text for a result, in a message box when the scene has a UIManager; not
	/// on the Title, whose tables are not loaded yet (TitleScene shows its own box).
	/// </summary>
	void _ShowError(int result)
	{
		string text;
		if (result == RESULT_NETWORK_ERROR)
		{
			text = UIUtil.GetText(SYSTEM_STRING.NETWORK_ERROR);
		}
		else
		{
			ErrorCode_Data_Param param = SelectorDB.Instance.GetParam<ErrorCode_Data_Param>(result);
			text = param != null ? param.text_tw : string.Format("({0})", result);
		}

		Debug.LogError(string.Format("[Net] result {0}: {1}", result, text));

		if (UIManager.Instance != null && Application.loadedLevelName != "Title")
			UIManager.Instance.Message(UIUtil.GetText(SYSTEM_STRING.ERROR), text, MSG_BOX_TYPE.OK);
	}
}
