/*
 * Callback that receives the loaded UnityEngine Object when an asynchronous asset load completes.
 */
using UnityEngine;

public delegate void OnAsyncLoadAssetCompleteHandle(Object asset);
