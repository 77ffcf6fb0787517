// Stand-in for the Unity engine: colliders, Physics and ParticleSystem; nothing is simulated, rays hit nothing.
namespace UnityEngine
{
	/// <summary>
	/// A 3D collider; only its enabled flag is kept.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// A box collider; no shape is kept.
	/// </summary>
	public class BoxCollider : Collider
	{
	}

	/// <summary>
	/// A 2D collider; only its enabled flag is kept.
	/// </summary>
	public class Collider2D : Behaviour
	{
	}

	/// <summary>
	/// A 2D box collider; no shape is kept.
	/// </summary>
	public class BoxCollider2D : Collider2D
	{
	}

	/// <summary>
	/// Physics queries: there are no physical bodies, so rays hit nothing.
	/// </summary>
	public static class Physics
	{
		public static RaycastHit[] RaycastAll( Ray ray )
		{
			return new RaycastHit[0];
		}
	}

	/// <summary>
	/// Holds its settings; it emits nothing, so it is never alive after Play.
	/// </summary>
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool loop;

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public bool IsAlive()
		{
			return false;
		}
	}
}
