/*
 * Writes a fixed initialization message to UILog, reporting any exception as an error.
 */
using System;
using UnityEngine;

public class ApplovinHelper : MonoBehaviour
{
	public string sdkKey = "YOUR_APPLOVIN_SDK_KEY";

	void Start()
	{
		try
		{
			UILog.Log("Applovin Initialized");
		}
		catch (Exception e)
		{
			UILog.LogError("Applovin initialized: " + e.Message);
		}
	}
}
