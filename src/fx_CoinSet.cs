using UnityEngine;

// the coins won at the hole
public class fx_CoinSet : MonoBehaviour
{
	public GameObject[] _coinObjs;

	public void StartEffect(Vector3 _pos, int _count)
	{
		transform.position = _pos;
		for (int i = 0; i < _coinObjs.Length; i++)
		{
			_coinObjs[i].SetActive(i < _count);
		}
	}
}
