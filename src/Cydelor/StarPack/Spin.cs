using UnityEngine;

namespace Cydelor.StarPack
{
	public class Spin : MonoBehaviour
	{

		[SerializeField]
		private float speed = 180;


		// Update is called once per frame
		void Update()
		{
			var euler = transform.eulerAngles;
			euler.y += speed * Time.deltaTime;
			transform.eulerAngles = euler;
		}
	}
}
