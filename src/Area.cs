using UnityEngine;

// one page of the stage map: the spots of an area's stages and the paths between them
public class Area : MonoBehaviour
{
	// sent by StageUIManager when the page comes into view: a cleared stage's path to the next stage of the area shows
	void DrawPathWithAnimation()
	{
		foreach (StagePointSpot _spot in gameObject.GetComponentsInChildren<StagePointSpot>(true))
		{
			bool _isDraw = DataIOUtil.GetCurStageClearValue(_spot._stageId).Equals("TRUE") && !DataIOUtil.IsLastStageOfArea(_spot._stageId);
			if (_isDraw && !_spot._pathObj.activeSelf)
			{
				_spot._pathObj.SetActive(true);
				_spot._pathAnimator.Play("DrawPath", -1, 0);
			}
		}
	}
}
