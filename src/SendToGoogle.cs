/*
 * Collects per-level play statistics and posts them as a 24-field form to BASE_URL, throttled by
 * the onlyOnce flag. Callers pass the values through SetData, which also stamps the app
 * identifier, version and ReadLoadBVC.BVC and then calls Send; pressing U resends whatever is
 * stored. Send starts the Post coroutine only while onlyOnce is true and then clears it, and
 * Update sets it back after about two seconds, so at most one post starts in each window. Fields
 * that are never set keep the text no data.
 */
using System.Collections;
using UnityEngine;

public class SendToGoogle : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake; later instances leave it pointing at the first one.
	/// </summary>
	public static SendToGoogle Instance;

	/// <summary>
	/// Seconds counted since Send cleared onlyOnce; reset to zero when the cooldown ends.
	/// </summary>
	private float _time;

	private string Name = "no data";

	private string Version = "no data";

	private string BVC = "no data";

	private string Level = "no data";

	private string TimeToFinishLevel = "no data";

	private string AmmoWatchesLog = "no data";

	private string DeathWatchesLog = "no data";

	private string WeaponsPickedLog = "no data";

	private string AmmosPickedLog = "no data";

	private string HealthsPickedLog = "no data";

	private string ShotsFiredLog = "no data";

	private string AccuracyLog = "no data";

	private string AverageDieTimeLog = "no data";

	private string LowDieTimeLog = "no data";

	private string deathTimeArray = "no data";

	private string deathPlacesString = "no data";

	private string AverageAmmoTimeLog = "no data";

	private string LowAmmoTimeLog = "no data";

	private string AmmoPlaceLowLog = "no data";

	private string ammoPlacesString = "no data";

	private string DistanceBtwDeaths = "no data";

	private string DistanceBtwAmmo = "no data";

	private string MapFullURL = "no data";

	private string RealAccuracy = "no data";

	/// <summary>
	/// True means a post may start now; Send clears it and Update restores it. Setting it false in
	/// the Inspector makes the first send wait about two seconds.
	/// </summary>
	[SerializeField]
	private bool onlyOnce = true;

	[SerializeField]
	private string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";

	private void Awake()
	{
		if (!Instance)
		{
			Instance = this;
		}
	}

	private void Update()
	{
		if (!onlyOnce)
		{
			_time += UnityEngine.Time.deltaTime;
			// At 60 fps each frame adds about 0.0167 s, so this passes after roughly 120 frames.
			if (_time > 2f)
			{
				_time = 0f;
				onlyOnce = true;
			}
		}
		if (Input.GetKeyDown(KeyCode.U))
		{
			Debug.LogFormat("<color=blue>Sending data to google</color>");
			Send();
		}
	}

	/// <summary>
	/// Every argument overwrites its stored field even when the post below is skipped by the
	/// cooldown, so that data still goes out on a later Send.
	/// </summary>
	public void SetData(string level_G, string timeLog_G, string AmmoWatchesLog_G, string DeathWatchesLog_G, string WeaponsPickedLog_G, string AmmosPickedLog_G, string HealthsPickedLog_G, string ShotsFiredLog_G, string AccuracyLog_G, string AverageDieTimeLog_G, string LowDieTimeLog_G, string deathTimeArray_G, string deathPlacesString_G, string AverageAmmoTimeLog_G, string LowAmmoTimeLog_G, string AmmoPlaceLowLog_G, string ammoPlacesString_G, string DistanceBtwDeaths_G, string DistanceBtwAmmo_G, string MapFullURL_G, string realAccuracy_G)
	{
		Name = Application.identifier;
		Version = Application.version;
		BVC = ReadLoadBVC.BVC;
		Level = level_G;
		TimeToFinishLevel = timeLog_G;
		this.AmmoWatchesLog = AmmoWatchesLog_G;
		this.DeathWatchesLog = DeathWatchesLog_G;
		this.WeaponsPickedLog = WeaponsPickedLog_G;
		this.AmmosPickedLog = AmmosPickedLog_G;
		this.HealthsPickedLog = HealthsPickedLog_G;
		this.ShotsFiredLog = ShotsFiredLog_G;
		this.AccuracyLog = AccuracyLog_G;
		this.AverageDieTimeLog = AverageDieTimeLog_G;
		this.LowDieTimeLog = LowDieTimeLog_G;
		deathTimeArray = deathTimeArray_G;
		this.deathPlacesString = deathPlacesString_G;
		this.AverageAmmoTimeLog = AverageAmmoTimeLog_G;
		this.LowAmmoTimeLog = LowAmmoTimeLog_G;
		this.AmmoPlaceLowLog = AmmoPlaceLowLog_G;
		this.ammoPlacesString = ammoPlacesString_G;
		this.DistanceBtwDeaths = DistanceBtwDeaths_G;
		this.DistanceBtwAmmo = DistanceBtwAmmo_G;
		this.MapFullURL = MapFullURL_G;
		RealAccuracy = realAccuracy_G;
		Send();
	}

	public void Send()
	{
		// A call within the cooldown returns without posting, and nothing retries it later on its
		// own.
		if (onlyOnce)
		{
			onlyOnce = false;
			// The stored strings are passed as arguments now, so a later SetData does not change a
			// post that has already started.
			StartCoroutine(Post(Name, Version, BVC, Level, TimeToFinishLevel, AmmoWatchesLog, DeathWatchesLog, WeaponsPickedLog, AmmosPickedLog, HealthsPickedLog, ShotsFiredLog, AccuracyLog, AverageDieTimeLog, LowDieTimeLog, deathTimeArray, deathPlacesString, AverageAmmoTimeLog, LowAmmoTimeLog, AmmoPlaceLowLog, ammoPlacesString, DistanceBtwDeaths, DistanceBtwAmmo, MapFullURL, RealAccuracy));
		}
	}

	private IEnumerator Post(string name, string version, string bvc, string level, string timeLog, string AmmoWatchesLog, string DeathWatchesLog, string WeaponsPickedLog, string AmmosPickedLog, string HealthsPickedLog, string ShotsFiredLog, string AccuracyLog, string AverageDieTimeLog, string LowDieTimeLog, string deathTimeArray, string deathPlacesString, string AverageAmmoTimeLog, string LowAmmoTimeLog, string AmmoPlaceLowLog, string ammoPlacesString, string DistanceBtwDeaths, string DistanceBtwAmmo, string MapURL, string RealAccuracy)
	{
		// Each value goes under its own fixed entry key, in the same order as the parameters.
		WWWForm form = new WWWForm();
		form.AddField("entry.643253983", name);
		form.AddField("entry.1536995864", version);
		form.AddField("entry.728566669", bvc);
		form.AddField("entry.1891192937", level);
		form.AddField("entry.273792491", timeLog);
		form.AddField("entry.940789225", AmmoWatchesLog);
		form.AddField("entry.1285771376", DeathWatchesLog);
		form.AddField("entry.1112704049", WeaponsPickedLog);
		form.AddField("entry.751195323", AmmosPickedLog);
		form.AddField("entry.1485494873", HealthsPickedLog);
		form.AddField("entry.1709031375", ShotsFiredLog);
		form.AddField("entry.464646996", AccuracyLog);
		form.AddField("entry.1428747630", AverageDieTimeLog);
		form.AddField("entry.48208257", LowDieTimeLog);
		form.AddField("entry.149706360", deathTimeArray);
		form.AddField("entry.1962661042", deathPlacesString);
		form.AddField("entry.260279047", AverageAmmoTimeLog);
		form.AddField("entry.1016256643", LowAmmoTimeLog);
		form.AddField("entry.611810427", AmmoPlaceLowLog);
		form.AddField("entry.2089447108", ammoPlacesString);
		form.AddField("entry.1097706292", DistanceBtwDeaths);
		form.AddField("entry.1118889163", DistanceBtwAmmo);
		form.AddField("entry.1043418432", MapURL);
		form.AddField("entry.1856912743", RealAccuracy);
		// Passing the encoded form bytes to WWW makes it a POST request.
		byte[] data = form.data;
		WWW www = new WWW(BASE_URL, data);
		// Logged as soon as the request starts, before any response arrives.
		Debug.LogFormat("<color=green>Data sent to google</color>");
		yield return www;
		// Disposed once the request finishes, whatever its result.
		www.Dispose();
	}
}
