using UnityEngine;

/// <summary>
/// Manager Class
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance = null;
	private static object _lock = new object();
	
	public static T createInstance()
	{
		if (_instance != null) return _instance;
		
		// The field is read once before the lock and checked again inside it.
		lock(_lock) {
			if (_instance == null)
			{
				// Search for existing instance.
				_instance = (T)FindObjectOfType(typeof(T));
   
				// Find instances
				if ( FindObjectsOfType(typeof(T)).Length > 1 )
				{
					Debug.LogError("[Singleton] Something went really wrong  - there should never be more than 1 singleton! Reopenning the scene might fix it.");
					// Returns the first instance found without marking it persistent.
					return _instance;
				}
   
				// Create new instance if one doesn't already exist.
				if (_instance == null)
				{
					// Need to create a new GameObject to attach the singleton to.
					var singletonObject = new GameObject();
					_instance = singletonObject.AddComponent<T>();
					singletonObject.name = "(singleton) "+ typeof(T).ToString();
				}
			}
					
			// Make instance persistent.
			DontDestroyOnLoad(_instance);
			
			return _instance;
		}
	}
	
	public static T Instance
	{
		get
		{
			// Only logs a warning; the call below still runs, and the returned instance may be
			// null or newly created.
			if (applicationIsQuitting) {
				Debug.LogWarning("[Singleton] Instance '"+ typeof(T) +
				                 "' already destroyed on application quit." +
				                 " Won't create again - returning null.");
			}
			return createInstance();
		}
	}

	private static bool applicationIsQuitting = false;
	public virtual void OnDestroy() 
	{	
		// Any instance being destroyed sets this flag for every later access, including a scene
		// change.
		applicationIsQuitting = true;
	}

	public virtual void Destroy()
	{
		_instance = null;
	}
}

/// <summary>
/// Same lookup as SingletonMono, but the instance is not kept across scene loads.
/// </summary>
public class SingletonMono_Destroyable<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance = null;
	private static object _lock = new object();
	
	public static T createInstance()
	{
		if (_instance != null) return _instance;
		
		lock(_lock) {
			if (_instance == null)
			{
				// Search for existing instance.
				_instance = (T)FindObjectOfType(typeof(T));
   
				// Find instances
				if ( FindObjectsOfType(typeof(T)).Length > 1 )
				{
					Debug.LogError("[Singleton] Something went really wrong  - there should never be more than 1 singleton! Reopenning the scene might fix it.");
					return _instance;
				}
   
				// Create new instance if one doesn't already exist.
				if (_instance == null)
				{
					// Need to create a new GameObject to attach the singleton to.
					var singletonObject = new GameObject();
					_instance = singletonObject.AddComponent<T>();
					singletonObject.name = "(singleton) "+ typeof(T).ToString();
				}
			}
			return _instance;
		}
	}
	public static T Instance
	{
		get
		{
			return createInstance();
		}
	}

	public virtual void Destroy()
	{
		_instance = null;
	}
}
