using UnityEngine;

namespace VacuumShaders.CurvedWorld {
	[ExecuteInEditMode]
	[RequireComponent(typeof(Camera))]
	[AddComponentMenu("VacuumShaders/Curved World/Helpers/Curved World Camera")]
	public class CurvedWorld_Camera : MonoBehaviour {
		public float fieldOfView;

		float savedValue;

		Camera _camer;


		void Start() {
			if (GetComponent<Camera>() == null) this.enabled = false;

			_camer = GetComponent<Camera>();
			savedValue = _camer.fieldOfView; 
		}

		void OnPreCull() {
			if (_camer == null) return;

			_camer.ResetWorldToCameraMatrix ();

			// ResetProjectionMatrix comes first so the z flip lands on a fresh projection each
			// call. Multiplying the previous matrix again would undo the flip every other call,
			// because Scale(1,1,-1) twice is identity.
			_camer.ResetProjectionMatrix ();
			_camer.projectionMatrix = _camer.projectionMatrix * Matrix4x4.Scale(new Vector3 (1, 1, -1)); 

			_camer.ResetCullingMatrix ();

			Vector2 offset = new Vector2 (0, 0);
			_camer.projectionMatrix = _camer.projectionMatrix * Matrix4x4.TRS(new Vector3 (offset.x, offset.y, 0), Quaternion.identity, new Vector3 (1f, 1f, 1));
		}

		void OnPreRender() {
			if (_camer == null) return;

			_camer.ResetWorldToCameraMatrix ();

			_camer.ResetProjectionMatrix ();
			// Same reset-then-flip as OnPreCull, repeated so rendering sees one flip.
			_camer.projectionMatrix = _camer.projectionMatrix * Matrix4x4.Scale(new Vector3 (1, 1, -1));

			_camer.ResetCullingMatrix ();

			Vector2 offset = new Vector2 (0, 0);
			_camer.projectionMatrix = _camer.projectionMatrix * Matrix4x4.TRS(new Vector3 (offset.x, offset.y, 0), Quaternion.identity, new Vector3 (1f, 1f, 1));
		}

	}
}
