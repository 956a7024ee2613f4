// Stands in for Unity 5's 2D physics: bodies integrate their velocity each fixed step; there is no collision detection (the host sends contacts).
namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
	}

	public class Rigidbody2D : Component
	{
		Vector2 _force;		// Force-mode forces, applied at the next fixed step

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float drag { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse)
				velocity += force / mass;
			else
				_force += force;
		}

		// gravity and forces change the velocity, drag damps it (as Box2D does), and the velocity moves the transform;
		// a body at rest stays put (it stands for one resting on the ground, which nothing detects here) until a force or velocity moves it
		internal void Step(float dt)
		{
			if (velocity.x == 0f && velocity.y == 0f && _force.x == 0f && _force.y == 0f)
				return;
			velocity = (velocity + (Physics2D.gravity * gravityScale + _force / mass) * dt) * (1f / (1f + dt * drag));
			_force = Vector2.zero;
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D { }

	public class BoxCollider2D : Collider2D { }

	public class Collision2D
	{
		public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }

		public GameObject gameObject { get; private set; }
	}
}
