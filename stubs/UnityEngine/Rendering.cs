// Stand-in for the Unity engine: renderers, materials, shaders, meshes, textures, sprites and cameras; they hold what is set, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A shader by name.
	/// </summary>
	public class Shader : Object
	{
		private static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		/// <summary>The shader of that name; every name is known, as the stand-in draws nothing.</summary>
		public static Shader Find( string name )
		{
			Shader shader;
			if( name == null ) {
				return null;
			}
			if( !s_Shaders.TryGetValue( name, out shader ) ) {
				shader = new Shader();
				shader.m_Name = name;
				s_Shaders[name] = shader;
			}
			return shader;
		}

		public static void WarmupAllShaders()
		{
		}
	}

	/// <summary>
	/// A material: its shader, colour, texture and named texture offsets.
	/// </summary>
	public class Material : Object
	{
		private Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		internal Renderer m_InstanceOwner;

		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2( 1f, 1f );

		public Material( Shader shader )
		{
			this.shader = shader;
			m_Name = shader == null ? "" : shader.name;
		}

		internal Material( Material source )
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			m_Name = source.name;
			m_Offsets = new Dictionary<string, Vector2>( source.m_Offsets );
			mainTextureScale = source.mainTextureScale;
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset( "_MainTex" ); }
			set { SetTextureOffset( "_MainTex", value ); }
		}

		public void SetTextureOffset( string propertyName, Vector2 offset )
		{
			m_Offsets[propertyName] = offset;
		}

		private Vector2 GetTextureOffset( string propertyName )
		{
			Vector2 offset;
			return m_Offsets.TryGetValue( propertyName, out offset ) ? offset : Vector2.zero;
		}
	}

	/// <summary>
	/// Draws nothing; holds its materials and enabled flag.
	/// </summary>
	public class Renderer : Component
	{
		private Material m_SharedMaterial;

		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; }
		}

		/// <summary>This renderer's own copy of the shared material, made on first use.</summary>
		public Material material
		{
			get
			{
				if( m_SharedMaterial == null || m_SharedMaterial.m_InstanceOwner != (object)this ) {
					m_SharedMaterial = m_SharedMaterial == null ? new Material( (Shader)null ) : new Material( m_SharedMaterial );
					m_SharedMaterial.m_InstanceOwner = this;
				}
				return m_SharedMaterial;
			}
			set { m_SharedMaterial = value; }
		}
	}

	/// <summary>
	/// Renders a MeshFilter's mesh (nothing is drawn).
	/// </summary>
	public class MeshRenderer : Renderer
	{
	}

	/// <summary>
	/// Renders a skinned mesh (nothing is drawn).
	/// </summary>
	public class SkinnedMeshRenderer : Renderer
	{
	}

	/// <summary>
	/// Mesh data as set; bounds and normals are not computed.
	/// </summary>
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public Mesh()
		{
		}

		public void RecalculateBounds()
		{
		}

		public void RecalculateNormals()
		{
		}
	}

	/// <summary>
	/// Holds the mesh of its object.
	/// </summary>
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>The mesh, made on first use when none is set.</summary>
		public Mesh mesh
		{
			get
			{
				if( sharedMesh == null ) {
					sharedMesh = new Mesh();
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	/// <summary>
	/// A texture of a size; it has no pixels.
	/// </summary>
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public int width
		{
			get { return m_Width; }
		}

		public int height
		{
			get { return m_Height; }
		}
	}

	/// <summary>
	/// A 2D texture of a size.
	/// </summary>
	public class Texture2D : Texture
	{
		internal Texture2D()
		{
		}

		public Texture2D( int width, int height )
		{
			m_Width = width;
			m_Height = height;
		}

		/// <summary>A texture of the image's size when the bytes are a PNG or JPEG image, else null.</summary>
		internal static Texture2D FromImageBytes( byte[] bytes, string name )
		{
			if( bytes == null ) {
				return null;
			}
			if( bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 0x50 && bytes[2] == 0x4E && bytes[3] == 0x47 ) {
				Texture2D png = new Texture2D( ReadBigEndian( bytes, 16, 4 ), ReadBigEndian( bytes, 20, 4 ) );
				png.m_Name = name ?? "";
				return png;
			}
			if( bytes.Length >= 4 && bytes[0] == 0xFF && bytes[1] == 0xD8 ) {
				int i = 2;
				while( i + 9 < bytes.Length && bytes[i] == 0xFF ) {
					byte marker = bytes[i + 1];
					int size = ReadBigEndian( bytes, i + 2, 2 );
					if( marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC ) {
						Texture2D jpg = new Texture2D( ReadBigEndian( bytes, i + 7, 2 ), ReadBigEndian( bytes, i + 5, 2 ) );
						jpg.m_Name = name ?? "";
						return jpg;
					}
					i += 2 + size;
				}
				Texture2D unknown = new Texture2D( 0, 0 );
				unknown.m_Name = name ?? "";
				return unknown;
			}
			return null;
		}

		private static int ReadBigEndian( byte[] bytes, int offset, int count )
		{
			int value = 0;
			for( int i = 0; i < count; i++ ) {
				value = ( value << 8 ) | bytes[offset + i];
			}
			return value;
		}
	}

	/// <summary>
	/// A part of a texture.
	/// </summary>
	public class Sprite : Object
	{
		public static Sprite Create( Texture2D texture, Rect rect, Vector2 pivot )
		{
			Sprite sprite = new Sprite();
			sprite.m_Name = texture == null ? "" : texture.name;
			return sprite;
		}
	}

	/// <summary>
	/// A camera: holds its settings and maps between screen, viewport and world as a camera looking down +z
	/// (orthographic when set, otherwise with a 60 degree field of view); nothing is rendered.
	/// </summary>
	public class Camera : Behaviour
	{
		private const float FIELD_OF_VIEW = 60f;

		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		/// <summary>The first live, enabled camera tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach( Object obj in FindObjectsOfType( typeof( Camera ) ) ) {
					Camera cam = (Camera)obj;
					if( cam.enabled && cam.gameObject.tag == "MainCamera" ) {
						return cam;
					}
				}
				return null;
			}
		}

		private float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>Half the view's height at distance z in front of the camera.</summary>
		private float HalfHeight( float z )
		{
			if( orthographic ) {
				return orthographicSize;
			}
			return z * (float)Math.Tan( FIELD_OF_VIEW * 0.5f * Mathf.Deg2Rad );
		}

		public Vector3 ViewportToWorldPoint( Vector3 position )
		{
			float hh = HalfHeight( position.z );
			Vector3 local = new Vector3( ( position.x - 0.5f ) * 2f * hh * aspect, ( position.y - 0.5f ) * 2f * hh, position.z );
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint( Vector3 position )
		{
			Vector3 local = Quaternion.Inverse( transform.rotation ) * ( position - transform.position );
			float hh = HalfHeight( local.z );
			if( hh == 0f ) {
				return new Vector3( 0.5f, 0.5f, local.z );
			}
			return new Vector3( local.x / ( 2f * hh * aspect ) + 0.5f, local.y / ( 2f * hh ) + 0.5f, local.z );
		}

		private Vector3 ScreenToWorldPoint( Vector3 position )
		{
			return ViewportToWorldPoint( new Vector3( position.x / Screen.width, position.y / Screen.height, position.z ) );
		}

		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			Vector3 v = WorldToViewportPoint( position );
			return new Vector3( v.x * Screen.width, v.y * Screen.height, v.z );
		}

		public Ray ScreenPointToRay( Vector3 position )
		{
			Vector3 near = ScreenToWorldPoint( new Vector3( position.x, position.y, nearClipPlane ) );
			if( orthographic ) {
				return new Ray( near, transform.forward );
			}
			return new Ray( transform.position, near - transform.position );
		}
	}
}
