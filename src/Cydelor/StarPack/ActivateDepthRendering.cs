using UnityEngine;

namespace Cydelor.StarPack
{
	public class ActivateDepthRendering : MonoBehaviour
	{
		// Start is called before the first frame update
		void Start()
		{
			Camera.main.depthTextureMode = DepthTextureMode.Depth;
		}
	}
}
