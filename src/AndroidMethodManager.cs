/*
 * Lazily created Unity singleton that exposes vibration and country lookup through one
 * AndroidMethod, which Init creates as the instance is made.
 */
using UnityEngine;

public class AndroidMethodManager : MonoBehaviour
{
	public AndroidMethodManager()
	{
		
	}
	private static readonly object _lock = new object ();
	private static AndroidMethodManager _instace;

	public static AndroidMethodManager Instance
	{
		get {
			if (_instace == null) {
				lock (_lock) {
					// Shares this GameObject name with AlneNorAdManager. DontDestroyOnLoad is
					// applied here only when this code creates the object.
					GameObject go = GameObject.Find ("(SingleTon)AndroidManager");
					if (go == null) {
						go = new GameObject ("(SingleTon)AndroidManager");
						DontDestroyOnLoad (go);
					}
					_instace = go.AddComponent<AndroidMethodManager> ();
					_instace.Init ();
				}
			}
			return _instace;
		}
	}

	private AndroidMethod androidMethod;


	private void Init() {
		androidMethod = new AndroidMethod ();
	}

	public void Vibrate(long[] pattern,bool isRepeat = false){
		androidMethod.Vibrate (pattern,isRepeat);
	}

	public string GetCountry()
	{
		return androidMethod.GetCountry ();
	}
}
