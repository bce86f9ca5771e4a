/*
 * Unity component that takes video-finished and exit callbacks as string-argument methods and
 * stays alive across scene loads.
 */
using System;
using UnityEngine;

public class AlneNorSdkCallback : MonoBehaviour
{
	public AlneNorSdkCallback ()
	{
	}

	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}

	public void VedioPlayedCallback(string value)
	{
		AlneNorSdkManager.Instance.InvokeVedioCallback (0);
	}

	public void ExitCallback(string strCustomVal)
	{
		// int.Parse throws on non-integer text; only 1 quits the app.
		int customVal = int.Parse(strCustomVal.Trim());
		if (customVal == 1)
		{
			Application.Quit ();
		}
	}
}
