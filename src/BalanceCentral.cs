using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// A/B balance settings, each a percent added to the scene's value (0 leaves it as it is). The
/// serialized values are the defaults; UseNewSettings replaces them with the "NewSettings" array
/// of the engagement parameters, in the order of the fields below.
/// </summary>
public class BalanceCentral : MonoBehaviour
{
    public static BalanceCentral instance;

    [SerializeField]
    private float ammoDrops;
    [SerializeField]
    private float aiDamage;
    [SerializeField]
    private float aiHealthPoints;
    [SerializeField]
    private float healthPacks;
    [SerializeField]
    private float playerSpeed;
    [SerializeField]
    private float numberOfClips;

    void Awake()
    {
        // The first instance is kept across scene loads, where the levels read it.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// An empty string (no parameters in the response) keeps the defaults.
    /// </summary>
    public void UseNewSettings(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        Dictionary<string, object> parameters = Json.Deserialize(json) as Dictionary<string, object>;
        object settings;
        if (parameters == null || !parameters.TryGetValue("NewSettings", out settings))
        {
            return;
        }
        List<object> values = (List<object>)settings;
        ammoDrops = Convert.ToSingle(values[0]);
        aiDamage = Convert.ToSingle(values[1]);
        aiHealthPoints = Convert.ToSingle(values[2]);
        healthPacks = Convert.ToSingle(values[3]);
        playerSpeed = Convert.ToSingle(values[4]);
        numberOfClips = Convert.ToSingle(values[5]);
        Debug.LogFormat("BalanceCentral: new settings {0}", json);
    }

    public float GetAmmoDrops()
    {
        return ammoDrops;
    }

    public float GetAIDamage()
    {
        return aiDamage;
    }

    public float GetAIHealthPoints()
    {
        return aiHealthPoints;
    }

    public float GetHealthPacks()
    {
        return healthPacks;
    }

    public float GetPlayerSpeed()
    {
        return playerSpeed;
    }

    public float GetNumberOfClips()
    {
        return numberOfClips;
    }
}
