/*
 * Posts the text in log as an action form field to postDataURL once at Start, then logs the server
 * reply or error.
 */
using System.Collections;
using UnityEngine;

public class SendLog : MonoBehaviour
{
	public string postDataURL = "http://www.gamelogs.example/TopGame/PlayerAI/WriteLog.php";

	public string log = "No log added";

	private string SERVER_URL = string.Empty;

	private void Start()
	{
		SendPlayerAILog();
	}

	public void SendPlayerAILog()
	{
		StartCoroutine(PostData(log));
	}

	private IEnumerator PostData(string action)
	{
		// A random query value makes each request URL differ, for example ending in ?var=0.4273.
		SERVER_URL = $"{postDataURL}?var={UnityEngine.Random.value.ToString()}";
		Debug.Log("URL: " + SERVER_URL);
		WWWForm form = new WWWForm();
		form.AddField("action", action);
		WWW uploadedData = new WWW(SERVER_URL, form);
		Debug.Log("SendingData");
		yield return uploadedData;
		Debug.Log("receiving feedback");
		if (uploadedData.error != null)
		{
			Debug.Log("There was an error saving data: " + uploadedData.error);
		}
		else
		{
			Debug.Log(uploadedData.text);
		}
		// The request object is disposed once it has finished, whether or not it failed.
		uploadedData.Dispose();
	}
}
