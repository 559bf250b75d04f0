// Stand-in for EVP, the vehicle physics package the cars use, which can't be had here: only the
// members the game calls, with no physics.
using UnityEngine;

namespace EVP {

	public class VehicleController : MonoBehaviour {
		public float maxDriveForce;
		public float maxSpeedForward;
	}

	public class VehicleStandardInput : MonoBehaviour {
		/// <summary>Puts the car back on its wheels where it stands: upright, with the same heading.</summary>
		public void RCar () {
			transform.rotation = Quaternion.Euler (0, transform.rotation.eulerAngles.y, 0);
		}
	}
}
