/*
 * Rebuilds the attached camera's matrices before culling and again before rendering: view and
 * projection are reset to what the camera's settings give, the projection is multiplied by a scale
 * that negates z, and the culling matrix is reset.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld {
	[ExecuteInEditMode]
	[RequireComponent(typeof(Camera))]
	[AddComponentMenu("VacuumShaders/Curved World/Helpers/Curved World Camera")]
	public class CurvedWorld_Camera : MonoBehaviour {
		public float fieldOfView;

		float savedValue;

		Camera _camera;


		void Start() {
			if (GetComponent<Camera>() == null) this.enabled = false;

			_camera = GetComponent<Camera>();
			savedValue = _camera.fieldOfView; 
		}

		void OnPreCull() {
			if (_camera == null) return;

			_camera.ResetWorldToCameraMatrix ();

			// Resetting first makes each call flip Unity's own projection, so the z negation is
			// never stacked on the previous call's result.
			_camera.ResetProjectionMatrix ();
			_camera.projectionMatrix = _camera.projectionMatrix * Matrix4x4.Scale(new Vector3 (1, 1, -1)); 

			_camera.ResetCullingMatrix ();

			Vector2 offset = new Vector2 (0, 0);
			_camera.projectionMatrix = _camera.projectionMatrix * Matrix4x4.TRS(new Vector3 (offset.x, offset.y, 0), Quaternion.identity, new Vector3 (1f, 1f, 1));
		}

		void OnPreRender() {
			if (_camera == null) return;

			_camera.ResetWorldToCameraMatrix ();

			_camera.ResetProjectionMatrix ();
			_camera.projectionMatrix = _camera.projectionMatrix * Matrix4x4.Scale(new Vector3 (1, 1, -1));

			_camera.ResetCullingMatrix ();

			Vector2 offset = new Vector2 (0, 0);
			_camera.projectionMatrix = _camera.projectionMatrix * Matrix4x4.TRS(new Vector3 (offset.x, offset.y, 0), Quaternion.identity, new Vector3 (1f, 1f, 1));
		}

	}
}
