using UnityEngine;

// the ball's trail during a shot
public class Ball_Lenth : MonoBehaviour
{
	public ParticleSystem _trailParticle;

	public void StartEffect()
	{
		_trailParticle.Clear();
		_trailParticle.Play();
	}

	public void StopEffect()
	{
		_trailParticle.Stop();
	}
}
