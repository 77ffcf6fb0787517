/// <summary>
/// Facebookアイコンのキャッシュ
/// </summary>
public class FacebookIconCache
{
	private static FacebookIconCache instance;
	/// <summary>
	/// Keyed by icon id. It is null until Init or the first SetTexture, and the readers treat null
	/// as empty.
	/// </summary>
	public System.Collections.Generic.Dictionary<string,UnityEngine.Texture2D> m_cacheData;

	public static FacebookIconCache Instance
	{
		get
		{
			if(instance == null)
			{
				instance  = new FacebookIconCache();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Replaces the dictionary, discarding any cached textures; FacebookIconManager calls this from
	/// Start.
	/// </summary>
	public void Init()
	{
		m_cacheData = new System.Collections.Generic.Dictionary<string,UnityEngine.Texture2D>();
    }

	public UnityEngine.Texture2D GetTexture( string _id)
	{
		if( m_cacheData == null ){
			return null;
		}

		UnityEngine.Texture2D r;
		if( m_cacheData.TryGetValue( _id, out r)){
			return r;
		}

		return null;
	}

	public void SetTexture( string _id, UnityEngine.Texture2D _tex)
	{
		if( m_cacheData == null ){
			Init();
		}

		// Dictionary.Add throws ArgumentException when the id is already present.
		m_cacheData.Add( _id, _tex);
	}

	public void DelTexture( string _id)
	{
		if( m_cacheData == null ){
			return ;
		}

		if( m_cacheData.ContainsKey( _id)){
			m_cacheData.Remove( _id);
		}
	}
	public void DelTextureAll()
	{
		if( m_cacheData == null ){
			return ;
		}
		m_cacheData.Clear();
	}
}
