// Stand-in for the Unity engine: the attributes scripts put on their classes and fields (RequireComponent is acted on).
using System;

namespace UnityEngine
{
	/// <summary>A private field the engine keeps (and Instantiate copies).</summary>
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage( AttributeTargets.Field )]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage( AttributeTargets.Field, AllowMultiple = true )]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute( string header )
		{
		}
	}

	/// <summary>Components that AddComponent adds first when they are missing.</summary>
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent( Type requiredComponent )
		{
			m_Type0 = requiredComponent;
		}
	}
}
