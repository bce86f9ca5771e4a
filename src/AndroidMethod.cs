/*
 * Wraps an AndroidHandle for vibration and country lookup behind its own ENABLE flag. The handle
 * is created in the constructor, so no separate Init is needed.
 */
using UnityEngine;

public class AndroidMethod
{
	private static bool ENABLE=true;
	private AndroidHandle androidHandle;

	public AndroidMethod() {
		androidHandle = new AndroidHandle();
	}

	public void CallMethod(string name, params object[] agrus) {
		if (!ENABLE) {
			return;
		}
		androidHandle.CallMethod(name, agrus);
	}

	public T CallMethod<T>(string name, params object[] agrus) {
		if (!ENABLE) {
			return default(T);
		}
		return androidHandle.CallMethod<T>(name, agrus);
	}

	public void Vibrate(long[] pattern,bool isRepeat)
	{
		CallMethod ("Vibrate", pattern,isRepeat);
	}

	public string GetCountry()
	{
		return CallMethod<string> ("GetCountry");
	}

}
