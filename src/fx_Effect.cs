/*
 * Moves the effect to a position and plays its particle system, children included.
 */
using UnityEngine;

// fireworks at the hole
public class fx_Effect : MonoBehaviour
{
	public ParticleSystem _effectParticle;

	public void StartEffect(Vector3 _pos)
	{
		transform.position = _pos;
		_effectParticle.Play(true);
	}
}
