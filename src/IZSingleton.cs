using UnityEngine;

/// <summary>
/// One instance of T: the one in the scene, else a copy of the Resources prefab that [Prefab] names,
/// else a new GameObject with T. The instance survives scene loads; Init runs once, when it wakes.
/// </summary>
public abstract class IZSingleton<T> : MonoBehaviour where T : IZSingleton<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}
			if (_instance == null)
			{
				PrefabAttribute prefab = (PrefabAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));
				GameObject prefabObject = (prefab != null && !string.IsNullOrEmpty(prefab.Name)) ? Resources.Load(prefab.Name) as GameObject : null;
				if (prefabObject != null)
				{
					_instance = Instantiate(prefabObject).GetComponent<T>();
				}
				else
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// A second instance destroys itself, so the first one keeps its state.
	/// </summary>
	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this as T;
		}
		else if (_instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		Init();
	}

	public virtual void Init()
	{
	}
}
