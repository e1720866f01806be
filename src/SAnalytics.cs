/*
 * On start, picks the game ID for the current platform and sends one analytics request per
 * install. The PlayerPrefs flag is set only when the request returns no error, so a failed request
 * is retried on the next launch.
 */
using UnityEngine;
using System.Collections;

public class SAnalytics : MonoBehaviour {
	public int gameIDAndroid;
	public int gameIDIOS;
	public string APIURL = "http://monitor.example/sanalyticsapi/recordme/"; //Keep at / at the end

	// Use this for initialization
	void Start () {
		int gameID = 0;
		if (_isIOS())
			gameID = gameIDIOS;
		else if (_isAndroid())
			gameID = gameIDAndroid;
		// The ID stays 0 on other platforms or when unset, so no request is sent then.
		if (gameID > 0 && !_isRequested())
			StartCoroutine(processRecordMe(gameID));
	}

	void _setRequested()
	{
		PlayerPrefs.SetInt("sanalytics_requested",1);
	}

	bool _isRequested()
	{
		return PlayerPrefs.GetInt("sanalytics_requested",0) == 1;
	}

	IEnumerator processRecordMe(int gameID)
	{
		WWWForm form = new WWWForm();
		// Adds a random integer from 0 to 99999 as a form field with each request.
		form.AddField("rnd", Random.Range(0,100000));
		string requestURL =APIURL + "?game_id=" +gameID.ToString();

		WWW w = new WWW(requestURL, form);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
		}
		else {
			_setRequested();
		}
	}

	bool _isIOS()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	bool _isAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}
}
