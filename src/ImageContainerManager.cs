using UnityEngine;

public class ImageContainerManager : MonoBehaviour
{
	// costume thumbnails, indexed by costume id
	public Sprite[] _costumeTumbSprites;
}
