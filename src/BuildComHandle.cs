/*
 * Factory callback with no arguments that builds and returns a UIComponet.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate UIComponet BuildComHandle();
