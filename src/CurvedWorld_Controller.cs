/*
 * Publishes bend settings as global shader properties and repeats the same bend on the CPU, so
 * scripts can place objects where shaders draw them. OnEnable makes the instance the static
 * current, looks up property IDs and force-sends every value; Update then resends only values that
 * differ from the last-sent copies, and OnDisable zeroes bend size and angles. The public
 * TransformPosition picks one of three static bends from the two angles, and TransformRotation
 * derives an orientation by bending nearby points.
 */
using System;
using UnityEngine;

namespace VacuumShaders.CurvedWorld {
	
	[ExecuteInEditMode]
	[AddComponentMenu("VacuumShaders/Curved World/Helpers/Curved World Controller")]
	public class CurvedWorld_Controller : MonoBehaviour {
		/// <summary>
		/// Holds the instance enabled most recently; OnDestroy clears it only if it still refers to
		/// the instance being destroyed.
		/// </summary>
		public static CurvedWorld_Controller current; 
		
		public Transform pivotPoint;
		/// <summary>
		/// Each *_PreviousPosition and *_previous field keeps what SendValues last sent, and each
		/// *_ID field keeps a property ID from LoadIDs.
		/// </summary>
		Vector3 pivotPoint_PreviousPosition;
		int pivotPoint_Position_ID;
		public Transform pivotPoint_2;
		Vector3 pivotPoint_2_PreviousPosition;
		int pivotPoint_2_Position_ID;
		
		/// <summary>
		/// Component x drives the up-down bend, z the left-right bend and y the curvature, as the
		/// properties below map them; bendOffset uses the same layout.
		/// </summary>
		public Vector3 bendSize;
		Vector3 bendSize_previous;
		int bendSize_ID;
		public Vector3 bendOffset;
		Vector3 bendOffset_previous;
		int bendOffset_ID;

		/// <summary>
		/// Angles are degrees, converted with 2π/360 in the transforms; angle and angle_2 go to
		/// shaders as x and y of one vector, as do the two radii below.
		/// </summary>
		public float angle;
		public float angle_2;
		float angle_previous;
		float angle_2_previous;
		int angle_ID;

		/// <summary>
		/// The transforms replace any radius within ±0.001 with -0.001, so zero never reaches their
		/// division.
		/// </summary>
		public float minimalRadius;
		public float minimalRadius_2;
		float minimalRadius_previous;
		float minimalRadius_2_previous;
		int minimalRadius_ID;

		/// <summary>
		/// Caps the single-pivot bend angle, in degrees on either side; the other bends ignore it.
		/// </summary>
		public float rolloff;
		float rolloff_previous;
		int rolloff_ID;

		[HideInInspector]
		public bool disableInEditor;

		bool changed;

		
		/// <summary>
		/// These six properties alias single components of bendSize and bendOffset, so writing one
		/// makes the whole vector count as changed at the next send.
		/// </summary>
		public float upDownSize
        {
        	get{return bendSize.x;}
        	set{bendSize.x = value;}
        }
		
		public float upDownOffset 
        { 
        	get{return bendOffset.x;}
        	set{bendOffset.x = value;}
        }
		
		public float leftRightSize
        {
        	get{return bendSize.z;}
        	set{bendSize.z = value;}
        }
		
		public float leftRightOffset
        {
        	get{return bendOffset.z;}
        	set{bendOffset.z = value;}
        }
		
		public float curvatureSize
        {
        	get{return bendSize.y;}
        	set{bendSize.y = value;}
        }
		
		public float curvatureOffset
        {
        	get{return bendOffset.y;}
        	set{bendOffset.y = value;}
        }
		
		/// <summary>
		/// LoadIDs must run before ForceUpdate, since until then the ID fields hold 0 and
		/// SendValues would write under that ID instead of the named properties.
		/// </summary>
		void OnEnable() {
			current = this;
			LoadIDs();
			ForceUpdate();
		}

		// A switched-off controller leaves a flat world: no bend size and no angles.
		void OnDisable() {
			// Pivots, offset, radii and rolloff keep their last global values; OnEnable
			// force-sends everything, so re-enabling restores the full state.
			Shader.SetGlobalVector(bendSize_ID, new Vector4(0, 0, 0, 0));
			Shader.SetGlobalVector(angle_ID, new Vector4(0, 0, 0, 0));
		}

		void OnDestroy() {
			if (current == this) current = null;
		}

		void Start() {
			LoadIDs();
		}

		void Update() {
			SendValues(false);
		}
		
		void LoadIDs() {
			pivotPoint_Position_ID = Shader.PropertyToID("_V_CW_PivotPoint_Position");
			pivotPoint_2_Position_ID = Shader.PropertyToID("_V_CW_PivotPoint_2_Position");
			bendSize_ID = Shader.PropertyToID("_V_CW_BendSize");
			bendOffset_ID = Shader.PropertyToID("_V_CW_BendOffset");
			angle_ID = Shader.PropertyToID("_V_CW_Angle");
			minimalRadius_ID = Shader.PropertyToID("_V_CW_MinimalRadius");
			rolloff_ID = Shader.PropertyToID("_V_CW_Rolloff");
		}

		public void Reset() {
			// Zeroes every bend value but leaves the pivot transforms assigned, then force-sends
			// so shaders drop the old bend at once.
			bendSize = bendOffset = new Vector3(0, 0, 0);
			angle = angle_2 = 0;
			minimalRadius = minimalRadius_2 = 0;
			rolloff = 0;
			ForceUpdate();
		}

		public void ForceUpdate() {
			SendValues(true);
		}

		/// <summary>
		/// Sends each value that differs from the copy of what was last sent, or every value when
		/// all is true, and brings the copies in line. A pivot is sent only while it is assigned.
		/// </summary>
		void SendValues(bool all) {
			changed = all;

			if (pivotPoint != null && (all || pivotPoint_PreviousPosition != pivotPoint.position)) {
				pivotPoint_PreviousPosition = pivotPoint.position;
				Shader.SetGlobalVector(pivotPoint_Position_ID, pivotPoint_PreviousPosition);
				changed = true;
			}

			if (pivotPoint_2 != null && (all || pivotPoint_2_PreviousPosition != pivotPoint_2.position)) {
				pivotPoint_2_PreviousPosition = pivotPoint_2.position;
				Shader.SetGlobalVector(pivotPoint_2_Position_ID, pivotPoint_2_PreviousPosition);
				changed = true;
			}

			if (all || bendSize_previous != bendSize) {
				bendSize_previous = bendSize;
				Shader.SetGlobalVector(bendSize_ID, bendSize);
				changed = true;
			}

			if (all || bendOffset_previous != bendOffset) {
				bendOffset_previous = bendOffset;
				Shader.SetGlobalVector(bendOffset_ID, bendOffset);
				changed = true;
			}

			if (all || angle_previous != angle || angle_2_previous != angle_2) {
				angle_previous = angle;
				angle_2_previous = angle_2;
				Shader.SetGlobalVector(angle_ID, new Vector4(angle, angle_2, 0, 0));
				changed = true;
			}

			if (all || minimalRadius_previous != minimalRadius || minimalRadius_2_previous != minimalRadius_2) {
				minimalRadius_previous = minimalRadius;
				minimalRadius_2_previous = minimalRadius_2;
				Shader.SetGlobalVector(minimalRadius_ID, new Vector4(minimalRadius, minimalRadius_2, 0, 0));
				changed = true;
			}

			if (all || rolloff_previous != rolloff) {
				rolloff_previous = rolloff;
				Shader.SetGlobalFloat(rolloff_ID, rolloff);
				changed = true;
			}
		}

		/// <summary>
		/// Toggling enabled goes through OnEnable and OnDisable, so disabling flattens the shader
		/// bend and enabling force-sends every value again.
		/// </summary>
		public void EnableBend() {
			enabled = true;
		}

		public void DisableBend() {
			enabled = false;
		}

		/// <summary>
		/// Whether this frame's Update, or a ForceUpdate since, sent anything.
		/// </summary>
		public bool Changed() {
			return changed;
		}
		
		
		public Vector3 TransformPosition (Vector3 _transformPosition, BEND_TYPE _bendType) {
			// Feeds the live component values to the static dispatcher; both pivot transforms are
			// read here whichever bend the dispatcher then picks.
			return TransformPosition (_transformPosition, 
			_bendType, 
			bendSize,
			bendOffset,
			pivotPoint.position,
			angle,
			minimalRadius, 
			pivotPoint_2.position,
			angle_2,
			minimalRadius_2,
			rolloff);
		}
		
		/// <summary>
		/// Bends the point and neighbours one unit along right, minus right and forward; the bent
		/// differences give a forward and two side directions, used as up hints for two
		/// LookRotation results that are blended halfway.
		/// </summary>
		public Quaternion TransformRotation (Vector3 _transformPosition, Vector3 _transformForward, Vector3 _transformRight, BEND_TYPE _bendType) {
			
			Vector3 transformFarPosition = _transformPosition + _transformRight;
			Vector3 transformFarPositionInverse = _transformPosition - _transformRight;
			Vector3 transformUpPosition = _transformPosition + _transformForward;
			
			Vector3 value = TransformPosition (_transformPosition, _bendType);
			Vector3 value_far = TransformPosition (transformFarPosition, _bendType);
			Vector3 value_far_inverse = TransformPosition (transformFarPositionInverse, _bendType);
			Vector3 value_up = TransformPosition (transformUpPosition, _bendType);
			
			Vector3 value_side = value_far - value;
			Vector3 value_forw = value_up - value;
			
			Vector3 value_side_inv = value_far_inverse - value;
			
			return Quaternion.Normalize(Quaternion.Slerp(Quaternion.LookRotation(value_forw, value_side), Quaternion.LookRotation(value_forw, value_side_inv), 0.5f));
		}
		
		/// <summary>
		/// These setters only write fields; the values reach shaders at the next Update or
		/// ForceUpdate.
		/// </summary>
		public void SetBendSizeX(float x) {bendSize.x = x;}
		
		public void SetBendSizeY(float y) {bendSize.y = y;}
		
		public void SetBendSizeZ(float z) {bendSize.z = z;}

		public void SetBendOffsetX(float x) {bendOffset.x = x;}
		
		public void SetBendOffsetY(float y) {bendOffset.y = y;}
		
		public void SetBendOffsetZ(float z) {bendOffset.z = z;}
		
		public void SetUpDown(float value) {upDownSize = value;}

		public void SetUpDownOffset(float value) {upDownOffset = value;}

		public void SetLeftRight(float value) {leftRightSize = value;}

		public void SetLeftRightOffset(float value) {leftRightOffset = value;}

		public void SetCurvature(float value) {curvatureSize = value;}

		public void SetCurvatureOffset(float value) {curvatureOffset = value;}

		public void SetAngle(float angle) {this.angle = angle;}
		
		public void SetAngle2(float angle) {angle_2 = angle;}
		
		public void SetMinimalRadius(float radius) {minimalRadius = radius;}

		public void SetMinimalRadius2(float radius) {minimalRadius_2 = radius;}

		public void SetRolloff(float value) {rolloff = value;}
		

		/// <summary>
		/// An angle near 0 selects the sine-and-cosine bend from bendSize and bendOffset; otherwise
		/// a nonzero angle_2 selects the two-pivot bend, which ignores rolloff; otherwise the
		/// single-pivot bend with rolloff runs. So angle 0 with angle_2 30 still takes the sine
		/// path.
		/// </summary>
		public static Vector3 TransformPosition(Vector3 _transformPoint, BEND_TYPE _bendType, Vector3 _bendSize,  Vector3 _bendOffset, Vector3 _pivotPoint, float _angle, float _minimalRadius, Vector3 _pivotPoint_2, float _angle_2, float _minimalRadius_2, float _rolloff) {
			
			if (Mathf.Approximately(_angle, 0)) return TransformPosition( _transformPoint,  _bendType,  _bendSize,  _bendOffset,  _pivotPoint);
			if (!Mathf.Approximately(_angle_2, 0)) return TransformPosition( _transformPoint,  _bendType,  _angle,  _minimalRadius,  _pivotPoint,  _angle_2,  _minimalRadius_2,  _pivotPoint_2);
			return TransformPosition( _transformPoint,  _bendType,  _angle,  _minimalRadius,  _rolloff,  _pivotPoint);
		}

		/// <summary>
		/// Applies up to three bends in sequence, each chosen by the bend type and each working on
		/// the previous block's output; a type listed in no block, such as upDownCurvature, comes
		/// back unchanged.
		/// </summary>
		static Vector3 TransformPosition (Vector3 _transformPoint, BEND_TYPE _bendType, Vector3 _bendSize,  Vector3 _bendOffset, Vector3 _pivotPoint){

			Vector3 returnValue = _transformPoint;

			if (_bendType == BEND_TYPE.upDownLeftRight
			    || _bendType == BEND_TYPE.upDownLeft
			    || _bendType == BEND_TYPE.upDownRight
			    || _bendType == BEND_TYPE.upDown) {

				// Sizes within ±0.0001 are divided out as 0.00001. Example: size 10, offset 0,
				// pivot z 0 and point z 5π give π/2, sin 1, so x grows by 10 and z maps back to
				// 5π.
				float bendSizeFinal_x = (_bendSize.x > -0.0001f && _bendSize.x < 0.0001f) ? 0.00001f : _bendSize.x;
				returnValue.z -= _pivotPoint.z;
				returnValue.z /= bendSizeFinal_x;
				float sinx = Mathf.Sin (returnValue.z + _bendOffset.x );
				returnValue.x += sinx * _bendSize.x;
				returnValue.z = ((_bendOffset.x + returnValue.z) * _bendSize.x) + _pivotPoint.z;
			}

			if (_bendType == BEND_TYPE.upDownLeftRight
			    || _bendType == BEND_TYPE.upDownLeft
			    || _bendType == BEND_TYPE.upDownRight
			    || _bendType == BEND_TYPE.leftRight) {

				float bendSizeFinal_z = (_bendSize.z > -0.0001f && _bendSize.z < 0.0001f) ? 0.00001f : _bendSize.z;
				returnValue.x -= _pivotPoint.x;
				returnValue.x /= bendSizeFinal_z;
				float cosx = Mathf.Cos (returnValue.x + _bendOffset.z);
				returnValue.y += cosx * _bendSize.z;
				returnValue.x = ((_bendOffset.z + returnValue.x) * _bendSize.z) + _pivotPoint.x;
			}

			if (_bendType == BEND_TYPE.upDownLeftRight
			    || _bendType == BEND_TYPE.upDownLeft
			    || _bendType == BEND_TYPE.upDownRight
			    || _bendType == BEND_TYPE.leftRightCurvature) {

				// Height above the pivot is folded into z and offset y subtracted; height over
				// size y becomes an angle whose sine reduces z and whose cosine adds to y, each
				// scaled by a lever built from the shifted z.
				returnValue.z += returnValue.y - _pivotPoint.y;
				returnValue.z -= _bendOffset.y;
				Vector3 MV1 = returnValue;
				MV1.y -= _pivotPoint.y;

				float bendSizeFinal_curvature = _bendSize.y;
				if (_bendSize.y > -0.0001f && _bendSize.y < 0.0001f)
					bendSizeFinal_curvature = 0.00001f;
				MV1.y /= bendSizeFinal_curvature;

				float sinx = Mathf.Sin (MV1.y);
				float cosx = Mathf.Cos (MV1.y);

				float MV1Z;
				MV1Z = 0 - MV1.y;

				MV1Z *= _bendSize.y;
				MV1Z += _bendOffset.y + _pivotPoint.y;

				float MV1Y;
				if (_bendType == BEND_TYPE.leftRight) {
					MV1Y = 0 - MV1.x;
					MV1Y *= _bendSize.y;
					MV1Y += _bendOffset.x + _pivotPoint.x;
				} else {
					MV1Y = 0 - MV1.z;
					MV1Y *= _bendSize.y;
					MV1Y += _bendOffset.z + _pivotPoint.z;
				}


				returnValue.z = returnValue.z - sinx * MV1Y - (_pivotPoint.y - MV1Z);
				returnValue.y = returnValue.y + (cosx * MV1Y);
				
			}

			return returnValue;

		}
		
		static Vector3 TransformPosition (Vector3 _transformPoint, BEND_TYPE _bendType, float _angle, float _minimalRadius, Vector3 _pivotPoint, float _angle_2, float _minimalRadius_2, Vector3 _pivotPoint_2){

			Vector3 ver = _transformPoint;

			if (_bendType == (BEND_TYPE.upDownLeftRight))
            {
				float curvature_angle;
				float angle_meter =  2 * Mathf.PI / 360.0f;

				// The angle grows with raw distance, then is damped by Smooth of distance over the
				// radius magnitude. Example: angle 30, distance 40, radius 10 give 30·0.01745·40 ≈
				// 20.9 rad, times Smooth(4) = 1/3, about 6.98 rad.
				float distance = Vector3.Distance(ver, _pivotPoint);
				curvature_angle = _angle * angle_meter * distance;
				if (_minimalRadius > -0.001f && _minimalRadius < 0.001f) _minimalRadius = -0.001f;
				distance = (distance) / Mathf.Abs(_minimalRadius);

				curvature_angle *= Smooth(distance);

				ver = RotateVertex(ver, _pivotPoint, new Vector3(0, 0, 1), curvature_angle);
				ver = RotateVertex(ver, _pivotPoint, new Vector3(1, 0, 0), curvature_angle);

				Vector3 rotationDirection = ver - _pivotPoint;
				Vector3 perpendicularDirection;
				Vector3 normal;

				normal = _pivotPoint - ver.normalized;
				perpendicularDirection = Vector3.Cross(rotationDirection, normal).normalized;
				ver += perpendicularDirection * curvature_angle / angle_meter;

				distance = Vector3.Distance(ver, _pivotPoint_2);
				curvature_angle = _angle_2 * angle_meter * distance;

				if (_minimalRadius_2 > -0.001f && _minimalRadius_2 < 0.001f) _minimalRadius_2 = -0.001f;
				distance = (distance) / Mathf.Abs(_minimalRadius_2);

				curvature_angle *= Smooth(distance);

				ver = RotateVertex(ver, _pivotPoint_2, new Vector3(0, 0, 1), curvature_angle);
				ver = RotateVertex(ver, _pivotPoint_2, new Vector3(1, 0, 0), curvature_angle);
			}
			else if (_bendType == (BEND_TYPE.leftRight))
			{
				// Other types swap axes so the upDownLeftRight code does the work, then swap back:
				// (x,y,z) becomes (z,x,y) and (a,b,c) returns as (b,c,a). leftRightCurvature goes
				// through upDownCurvature, so it is swapped twice.
				ver = new Vector3 (ver.z, ver.x, ver.y);
				ver = TransformPosition(ver, BEND_TYPE.upDownLeftRight, _angle, _minimalRadius, new Vector3(_pivotPoint.z, _pivotPoint.x, _pivotPoint.y), _angle_2, _minimalRadius_2, new Vector3(_pivotPoint_2.z, _pivotPoint_2.x, _pivotPoint_2.y));
				ver = new Vector3 (ver.y, ver.z, ver.x);
			}
			else if (_bendType == (BEND_TYPE.upDownCurvature))
			{
				ver = new Vector3 (ver.z, ver.y, ver.x);
				ver = TransformPosition(ver, BEND_TYPE.upDownLeftRight, _angle, _minimalRadius, new Vector3(_pivotPoint.z, _pivotPoint.y, _pivotPoint.x), _angle_2, _minimalRadius_2, new Vector3(_pivotPoint_2.z, _pivotPoint_2.y, _pivotPoint_2.x));
				ver = new Vector3 (ver.z, ver.y, ver.x);
			}
			else if (_bendType == (BEND_TYPE.leftRightCurvature))
			{
				ver = new Vector3 (ver.z, ver.x, ver.y);
				ver = TransformPosition(ver, BEND_TYPE.upDownCurvature, _angle, _minimalRadius, new Vector3(_pivotPoint.z, _pivotPoint.x, _pivotPoint.y), _angle_2, _minimalRadius_2, new Vector3(_pivotPoint_2.z, _pivotPoint_2.x, _pivotPoint_2.y));
				ver = new Vector3 (ver.y, ver.z, ver.x);
			}
			else
			{
				// upDown, upDownLeft and upDownRight drop to the overload without a second pivot,
				// which handles only the same four types and returns these points unchanged.
				return TransformPosition(_transformPoint, _bendType, _angle, _minimalRadius, _pivotPoint);
			}

			return ver;
		}
		

		/// <summary>
		/// Reached only from the two-pivot overload and its own swizzled recursion; it divides by
		/// the signed radius, so a negative radius turns the bend the other way, and applies no
		/// Smooth damping.
		/// </summary>
		static Vector3 TransformPosition (Vector3 _transformPoint, BEND_TYPE _bendType, float _angle, float _minimalRadius, Vector3 _pivotPoint){

			Vector3 ver = _transformPoint;

			if (_bendType == (BEND_TYPE.upDownLeftRight))
			{
				if (_minimalRadius > -0.001f && _minimalRadius < 0.001f) _minimalRadius = -0.001f;

				float curvature_angle;
				float angle_meter =  (2f * Mathf.PI) / 360.0f;
				float distance = Vector3.Distance(_transformPoint, _pivotPoint) / _minimalRadius;

				curvature_angle = _angle * angle_meter * distance;

				ver = RotateVertex(_transformPoint, _pivotPoint, new Vector3(0, 0, 1), curvature_angle);
				ver = RotateVertex(ver, _pivotPoint, new Vector3(1, 0, 0), curvature_angle);
			}
			else if (_bendType == (BEND_TYPE.leftRight))
			{
				Vector3 localPosition = new Vector3(ver.z, ver.x, ver.y);
				Vector3 localPosition_degCurve = TransformPosition(localPosition, BEND_TYPE.upDownLeftRight, _angle, _minimalRadius, new Vector3(_pivotPoint.z, _pivotPoint.x, _pivotPoint.y));
				ver =  new Vector3(localPosition_degCurve.y, localPosition_degCurve.z, localPosition_degCurve.x);
			}
			else if (_bendType == (BEND_TYPE.upDownCurvature))
			{
				Vector3 localPosition = new Vector3(ver.z, ver.y, ver.x);
				Vector3 localPosition_degCurve = TransformPosition(localPosition, BEND_TYPE.upDownLeftRight, _angle, _minimalRadius, new Vector3(_pivotPoint.z, _pivotPoint.y, _pivotPoint.x));
				ver =  new Vector3(localPosition_degCurve.z, localPosition_degCurve.y, localPosition_degCurve.x);
			}
			else if (_bendType == (BEND_TYPE.leftRightCurvature))
			{
				Vector3 localPosition = new Vector3(ver.z, ver.x, ver.y);
				Vector3 localPosition_degCurve = TransformPosition(localPosition, BEND_TYPE.upDownCurvature, _angle, _minimalRadius, new Vector3(_pivotPoint.z, _pivotPoint.x, _pivotPoint.y));
				ver =  new Vector3(localPosition_degCurve.y, localPosition_degCurve.z, localPosition_degCurve.x);
			}
			
			return ver;
		}

		/// <summary>
		/// Returns the point unchanged when the angle is about 0, before any rotation.
		/// </summary>
		static Vector3 TransformPosition (Vector3 _transformPoint, BEND_TYPE _bendType, float _angle, float _minimalRadius, float _rolloff, Vector3 _pivotPoint){

			if (Mathf.Approximately (_angle, 0)) return _transformPoint;

			Vector3 localPosition = _transformPoint;

			//Calculate angle
			float distance = Vector3.Distance(localPosition, _pivotPoint);
			float curvature_angle;
			float angle_meter =  (2f * Mathf.PI) / 360.0f;

			if (_minimalRadius > -0.001f && _minimalRadius < 0.001f) _minimalRadius = -0.001f;
			distance = (distance) / Mathf.Abs(_minimalRadius);

			curvature_angle = _angle * angle_meter * distance;
			curvature_angle *= Smooth(distance);
			// Example: angle 30, radius 10, distance 40 give ≈ 2.09 rad, damped by Smooth(4) = 1/3
			// to ≈ 0.70 rad (40°), then clamped by rolloff 20 to 0.35 rad. With rolloff 0 both
			// limits are 0, so the angle passed on is 0.
			curvature_angle = Mathf.Clamp(curvature_angle, -_rolloff * angle_meter, _rolloff * angle_meter);

			//Apply

			localPosition = new Vector3 (localPosition.z, localPosition.x, localPosition.y);

			// Between two axis swaps the point is rotated about y with the negated angle, or about
			// z for upDownLeftRight; after swapping back, leftRight rotates about z and the other
			// types about x.
			if (_bendType != BEND_TYPE.upDownLeftRight){
				localPosition = RotateVertex(localPosition, _pivotPoint, new Vector3(0, 1, 0), -curvature_angle);
			} else localPosition = RotateVertex(localPosition, _pivotPoint, new Vector3(0, 0, 1), curvature_angle);

			localPosition = new Vector3 (localPosition.y, localPosition.z, localPosition.x);

			if (_bendType != BEND_TYPE.leftRight){
				localPosition = RotateVertex(localPosition, _pivotPoint, new Vector3(1, 0, 0), curvature_angle);
			} else localPosition = RotateVertex(localPosition, _pivotPoint, new Vector3(0, 0, 1), curvature_angle);

			return localPosition;
		}

		/// <summary>
		/// Damping factor 1/(1+√x): 1 at 0, 0.5 at 1, 1/3 at 4; callers pass a distance over an
		/// absolute radius, so x is never negative.
		/// </summary>
		static float Smooth(float x) { 
			return (1f/(1 + Mathf.Sqrt(x))); 
		}

		/// <summary>
		/// The axis only selects which negated pivot components form the offset added at the end,
		/// for axis (0,0,1) x gets -pivot.y and y gets -pivot.x; the sine/cosine mixing of the
		/// vertex is the same for every axis.
		/// </summary>
		static Vector3 RotateVertex (Vector3 vertex, Vector3 pivot, Vector3 axis, float angle){
			Vector3 ver;
		
			ver.x = (0 - pivot.y) * axis.z;
			ver.x += (0 - pivot.z) * axis.y;
			
			ver.y = (0 - pivot.z) * axis.x;
			ver.y += (0 - pivot.x) * axis.z;
			
			ver.z = (0 - pivot.x) * axis.y;
			ver.z += (0 - pivot.y) * axis.x;

			float cosx = Mathf.Cos (angle);
			float sinx = Mathf.Sin (angle);

			float newY1 = (vertex.y * cosx) - (vertex.z * sinx);
			float newZ1 = (vertex.x * sinx) + (vertex.z * cosx);
			
			float newX2 = (vertex.x * cosx) - (newZ1 * sinx);
			float newY2 = (vertex.y * cosx) - (newY1 * sinx);
			float newZ2 = (newZ1 * cosx) + (vertex.x * sinx);
			
			ver.x = newX2 + (0 - pivot.x) + ver.x;
			ver.y = newY2 + (0 - pivot.y) + ver.y;
			ver.z = newZ2 + (0 - pivot.z) + ver.z;

			return ver;
		}
		
	}
}
