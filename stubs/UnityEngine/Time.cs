// Stand-in for the Unity engine: Time, advanced by the frame loop by a fixed step per frame (not by the clock).
namespace UnityEngine
{
	/// <summary>
	/// Game time. Each frame adds 1/Application.targetFrameRate (30 when unset) times timeScale.
	/// </summary>
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_RealTime;
		internal static float s_TimeScale = 1f;

		public static float time
		{
			get { return s_Time; }
		}

		public static float deltaTime
		{
			get { return s_DeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return s_RealTime; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		/// <summary>One frame's step: 1/targetFrameRate, or 1/30 when that is unset.</summary>
		internal static void Advance()
		{
			int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			float step = 1f / rate;
			s_DeltaTime = step * s_TimeScale;
			s_Time += s_DeltaTime;
			s_RealTime += step;
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_RealTime = 0f;
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
