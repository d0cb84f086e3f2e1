/*
 * Holds the build version; the most recently woken component becomes instance.
 */
using UnityEngine;

public class GameHelper : MonoBehaviour
{
	public static GameHelper instance;
	public int buildVersion;

	void Awake()
	{
		instance = this;
	}
}
