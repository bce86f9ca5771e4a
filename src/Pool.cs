/*
 * Keeps inactive PoolObjects of one PoolObjectCode on a stack under a persistent GameObject
 * parented to PoolManager. PopObj throws on an empty stack, as Stack.Pop does, so HaveObj is the
 * check to make first; New builds a fresh object through the handle, and Recyle deactivates an
 * object and stores it. Deploy can start a preload coroutine that fills the stack a few objects
 * per frame. When auto clean is on, Update waits until the surplus over ReserveNum has lasted
 * AutoCleanDelay seconds, then a coroutine trims it. Release stops both coroutines and disposes
 * the stored objects unless the config keeps them across scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
	[SerializeField]
	private PoolObjectCode _code;

	private CreateHandle _handle;

	[SerializeField]
	private PoolConfig _config;

	[SerializeField]
	private bool _isPreload;

	[SerializeField]
	private Coroutine _preloadCoroutine;

	public Stack<PoolObject> PoolObjectStack = new Stack<PoolObject>();

	[SerializeField]
	private bool _isCleaning;

	[SerializeField]
	private float _delayTimeToClear;

	[SerializeField]
	private Coroutine _cleanCoroutine;

	public static Pool BuildBind(PoolObjectCode code, CreateHandle handle, PoolConfig config = null)
	{
		// DontDestroyOnLoad keeps the pool root across scene loads; Release decides whether its
		// contents survive.
		GameObject poolRoot = new GameObject($"{code.ObjectType}({code.SubId})");
		Object.DontDestroyOnLoad(poolRoot);
		Pool pool = poolRoot.AddComponent<Pool>();
		pool.Init(code, handle, config);
		return pool;
	}

	private void Init(PoolObjectCode code, CreateHandle handle, PoolConfig config)
	{
		_code = code;
		_handle = handle;
		_config = config;
		base.transform.SetParent(BaseSinglton<PoolManager>.Instance.transform);
	}

	public bool HaveObj => PoolObjectStack.Count > 0;

	public PoolObjectCode Code => _code;

	public int ObjectSize => PoolObjectStack.Count;

	public PoolObject PopObj()
	{
		return PoolObjectStack.Pop();
	}

	public PoolObject New()
	{
		return _handle();
	}

	public void Recyle(PoolObject poolObject)
	{
		if (!poolObject.IsRecyleDone)
		{
			poolObject.SetActive(value: false);
			PoolObjectStack.Push(poolObject);
			poolObject.transform.SetParent(base.transform);
		}
	}

	public static T CreatePoolObject<T>(PoolObjectCode code) where T : PoolObject
	{
		GameObject resource = BaseSinglton<PoolManager>.Instance.CreateRes(code);
		T poolObject = resource.AddComponent<T>();
		poolObject.SetTypeAndSubId(code);
		poolObject.Init();
		return poolObject;
	}

	public void Deploy()
	{
		if (_config != null && _config.IsOpenPreload)
		{
			Preload();
		}
	}

	private void Update()
	{
		// The clean timer only runs while more than ReserveNum objects are stored and neither
		// preloading nor cleaning is active, so trimming never overlaps a preload.
		if (!(_config == null) && _config.IsAutoClean && !_isPreload && !_isCleaning && _config.ReserveNum < ObjectSize)
		{
			_delayTimeToClear += Time.deltaTime;
			if (_delayTimeToClear > _config.AutoCleanDelay && _cleanCoroutine == null)
			{
				AutoClean();
			}
		}
	}

	private void DisposePoolObject()
	{
		while (PoolObjectStack.Count > 0)
		{
			PoolObjectStack.Pop().Dispose();
		}
	}

	public void Release()
	{
		StopClean();
		StopPreload();
		if (_config == null)
		{
			DisposePoolObject();
		}
		else if (!_config.KeepObjOnChangeScene)
		{
			DisposePoolObject();
		}
	}

	private void Preload()
	{
		if (!(_config == null))
		{
			_preloadCoroutine = StartCoroutine(IePreloadPoolObject());
		}
	}

	private void StopPreload()
	{
		if (_preloadCoroutine != null)
		{
			StopCoroutine(_preloadCoroutine);
			_preloadCoroutine = null;
		}
		_isPreload = false;
	}

	private IEnumerator IePreloadPoolObject()
	{
		_isPreload = true;
		// Tops the stack up to PreloadNum in steps of at most PreloadNumEachFrame per frame: with
		// 10 and 4 that is 4, then 4, then 2.
		while (PoolObjectStack.Count < _config.PreloadNum)
		{
			yield return new WaitForEndOfFrame();
			int missing = _config.PreloadNum - ObjectSize;
			if (missing >= _config.PreloadNumEachFrame)
			{
				for (int i = 0; i < _config.PreloadNumEachFrame; i++)
				{
					New().Recyle();
				}
			}
			else if (missing < _config.PreloadNumEachFrame)
			{
				for (int j = 0; j < missing; j++)
				{
					New().Recyle();
				}
			}
		}
		_isPreload = false;
	}

	private void AutoClean()
	{
		_cleanCoroutine = StartCoroutine(IeAutoClean());
	}

	private void StopClean()
	{
		if (_cleanCoroutine != null)
		{
			StopCoroutine(_cleanCoroutine);
			_cleanCoroutine = null;
		}
		_isCleaning = false;
		_delayTimeToClear = 0f;
	}

	private IEnumerator IeAutoClean()
	{
		_isCleaning = true;
		// Disposes at most CleanNumEachFrame objects per frame until ReserveNum remain, then
		// clears the timer and the coroutine handle so Update can start a new round.
		while (PoolObjectStack.Count > _config.ReserveNum)
		{
			yield return new WaitForEndOfFrame();
			int surplus = PoolObjectStack.Count - _config.ReserveNum;
			if (surplus >= _config.CleanNumEachFrame)
			{
				for (int i = 0; i < _config.CleanNumEachFrame; i++)
				{
					PoolObjectStack.Pop().Dispose();
				}
			}
			else
			{
				for (int j = 0; j < surplus; j++)
				{
					PoolObjectStack.Pop().Dispose();
				}
			}
		}
		_delayTimeToClear = 0f;
		_cleanCoroutine = null;
		_isCleaning = false;
	}
}
