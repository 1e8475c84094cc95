// Stand-in for TouchScript, not the library itself: only the pan gesture that DragDropFunctionality
// uses, driven by the Unity stand-in's mouse input.
using System;
using UnityEngine;

namespace TouchScript.Events {

	public class GestureStateChangeEventArgs : EventArgs {

		public readonly Gestures.Gesture.GestureState State;

		public GestureStateChangeEventArgs(Gestures.Gesture.GestureState state){
			State = state;
		}
	}
}

namespace TouchScript.Gestures {

	public class Gesture : MonoBehaviour {

		public enum GestureState { Began, Changed, Ended }

		public event EventHandler<Events.GestureStateChangeEventArgs> StateChanged;

		protected void SetState(GestureState state) => StateChanged?.Invoke(this, new Events.GestureStateChangeEventArgs(state));
	}

	/// <summary>
	/// A press on this object's CapsuleCollider begins a pan; each frame in which the held pointer
	/// moves raises Changed with the move in world units; the release ends it.
	/// </summary>
	public class PanGesture : Simple.SimplePanGesture {

		bool panning;
		Vector3 lastPoint;

		void Update(){
			var point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (!panning) {
				var collider = GetComponent<CapsuleCollider>();
				if (Input.GetButtonDown("Fire1") && Engine.Touches(collider, collider.radius, point)) {
					panning = true;
					lastPoint = point;
					SetState(GestureState.Began);
				}
			}
			else if (!Input.GetButton("Fire1")) {
				panning = false;
				SetState(GestureState.Ended);
			}
			else if (point != lastPoint) {
				WorldDeltaPosition = point - lastPoint;
				lastPoint = point;
				SetState(GestureState.Changed);
			}
		}
	}
}

namespace TouchScript.Gestures.Simple {

	public class SimplePanGesture : Gesture {
		public Vector3 WorldDeltaPosition { get; protected set; }
	}
}
