/*
 * Callback that receives the clone GameObject when an asynchronous instantiation completes.
 */
using UnityEngine;

public delegate void OnAsyncInstantiateCompleteHandle(GameObject clone);
