/*
 * Records whether a UI panel is hidden or shown; starts as IsHide.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour
{
	public enum State
	{
		IsHide,
		IsShow
	}

	public State state;
}
