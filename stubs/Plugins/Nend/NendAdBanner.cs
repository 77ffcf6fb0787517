// Stand-in for the nend banner ad plug-in: no ad is loaded or shown; the calls are logged.
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		public void Show()
		{
			Debug.Log("NendAdBanner Show: no ad");
		}

		public void Hide()
		{
			Debug.Log("NendAdBanner Hide");
		}

		public void Pause()
		{
			Debug.Log("NendAdBanner Pause");
		}

		public void Resume()
		{
			Debug.Log("NendAdBanner Resume");
		}
	}
}
