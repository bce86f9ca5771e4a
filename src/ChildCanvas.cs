/*
 * Empty MonoBehaviour whose Start and Update methods contain no code.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChildCanvas : MonoBehaviour {

	
	void Start () {

	}
	

	void Update () {
	
	}
}
