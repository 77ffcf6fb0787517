// Stand-in for a Tapjoy action request; the stand-in never makes one.
using UnityEngine;

namespace TapjoyUnity
{
	public class TJActionRequest
	{
		private TJActionRequest()
		{
		}

		public void Completed()
		{
			Debug.Log("Tapjoy TJActionRequest Completed");
		}
	}
}
