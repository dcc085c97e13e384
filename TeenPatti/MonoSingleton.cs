using UnityEngine;

//the one component T of the game: the one in the scene, else one made on its own object that lives through level loads
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Unity's null check is also true for a destroyed component, so a lost instance is
			// looked up or made anew.
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return instance;
		}
	}
}
