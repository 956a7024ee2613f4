using UnityEngine;

public class CostumeManager : MonoBehaviour
{
	public static CostumeManager _instance;

	public Material _cloudMaterial1;

	[HideInInspector]
	public int _selectedCostumeId;

	void Awake()
	{
		_instance = this;
	}

	// after every Awake: the Game scene loads the tables in GameManager.Awake
	void Start()
	{
		_selectedCostumeId = int.Parse(GLManager.saveDataTableList[(int)E.SAVEDATATYPE.SELECTEDCOSTUMEID]["saveValue"].ToString());
	}
}
