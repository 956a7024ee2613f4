using UnityEngine;

// the persistent root; ImageContainerManager and ProbabilityGotchaManager live on it or its children
public class DontDestroyManager : MonoBehaviour
{
	public static DontDestroyManager instance;

	public ImageContainerManager _imageContainerManager;
	public ProbabilityGotchaManager _probabilityGotchaManager;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
