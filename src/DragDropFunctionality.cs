/*
 * Makes a piece draggable with a TouchScript pan gesture and judges where it is dropped. Pan
 * deltas move a target position that Update eases the piece toward. When the gesture ends, a 0.2
 * second window lets OnTriggerStay test overlapping targets. After that the piece either stays
 * snapped or eases back to its start. Scoring goes through the GameManager on the main camera, and
 * its point count decides whether a correct target accepts the piece.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DragDropFunctionality : MonoBehaviour {

	public string wear;

	public bool canError;

	public bool showDrop;
		public Transform drop;
		public bool resetAllDragDrop;
		public Transform[] correctTargets, errorTargets;
		public Transform btReset, dragOrigin;

		public bool boyWear= true;
		public float Speed = 10;

		public bool showBtReset = true;

		Vector3 startPosition, targetPosition;

		bool canTurn, canCollider, isCollider;
		GameObject[] dragDrop;
		GameManager gameManager;
		int frontZ = 10, originalZ;
		bool isCorrect, isError;


		// Use this for initialization
		void Start () {
			startPosition = targetPosition = dragOrigin.transform.localPosition;
			GetComponent<TouchScript.Gestures.PanGesture>().StateChanged += OnStateChanged;
			originalZ = transform.FindChild("DragIcon").GetComponent<SpriteRenderer>().sortingOrder;
			gameManager = Camera.main.GetComponent<GameManager>();
			// Appending the current milliseconds and a random number to these names gives the
			// strings that ResetButton and OnTriggerStay compare hit names against.
			btReset.transform.name += DateTime.Now.Millisecond.ToString() + UnityEngine.Random.Range(0,100);

			if(resetAllDragDrop){
				dragDrop = GameObject.FindGameObjectsWithTag("DragDrop");
			}

			for (int i = 0; i < correctTargets.Length; i++) {
				correctTargets[i].transform.name += DateTime.Now.Millisecond.ToString() + UnityEngine.Random.Range(0,100);
			}

			for (int i = 0; i < errorTargets.Length; i++) {
				errorTargets[i].transform.name += DateTime.Now.Millisecond.ToString() + UnityEngine.Random.Range(0,100);
			}
		}

		// Update is called once per frame
		void Update () {
			// Snapped pieces stay put. With Speed 10 at 60 frames per second the step is about
			// 0.17, closing roughly a sixth of the remaining gap each frame.
			if(!isCollider){
			if(!canTurn){
				float step = Speed * Time.deltaTime;
				transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, step);
			}
			else{
				transform.localPosition = Vector3.Lerp(transform.localPosition, startPosition, 20 * Time.deltaTime);	
				// Unity's Vector3 equality tolerates tiny differences, so the easing back ends
				// here. The collider radius cleared in IgnoreColl is restored and the error flag
				// is rearmed for the next drag.
				if(transform.localPosition == startPosition){
					canTurn = false;
					isError=false;
					targetPosition = startPosition;
					GetComponent<CapsuleCollider>().radius = 0.44f;
					transform.FindChild("DragIcon").GetComponent<SpriteRenderer>().sortingOrder = originalZ;
				}
			}}

			if(showBtReset){
			ResetButton();}
		}

		void ResetButton(){
			// GetButton is true on every frame the button is held, so this may run repeatedly.
			// Only the first ResetDragDrop subtracts a point, because it clears isCollider.
			if(Input.GetButton("Fire1")){
				Ray screenRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo;
				if(Physics.Raycast(screenRay, out hitInfo, float.MaxValue)){
					if(hitInfo.transform.name == btReset.transform.name){
						ResetDragDrop();
						if(resetAllDragDrop){
							for (int i = 0; i < dragDrop.Length; i++) {
								if(dragDrop[i].GetComponent<DragDropFunctionality>() != null){
									dragDrop[i].GetComponent<DragDropFunctionality>().ResetDragDrop();
								}
							}
						}
					}
				}
			}
		}

		void OnStateChanged (object sender, TouchScript.Events.GestureStateChangeEventArgs e) {
			switch (e.State) {
			case TouchScript.Gestures.Gesture.GestureState.Began:
				transform.FindChild("DragIcon").GetComponent<SpriteRenderer>().sortingOrder = frontZ;
				break;
			case TouchScript.Gestures.Gesture.GestureState.Changed:		
			var gesture = sender as TouchScript.Gestures.PanGesture;
					// The world delta is turned into local space with z dropped, then back through
					// world space into the parent's space, since targetPosition is a local
					// position.
					Vector3 deltaPosition = new Vector3(transform.InverseTransformDirection(((TouchScript.Gestures.Simple.SimplePanGesture)gesture).WorldDeltaPosition).x, transform.InverseTransformDirection(((TouchScript.Gestures.Simple.SimplePanGesture)gesture).WorldDeltaPosition).y, 0f);
					targetPosition += transform.parent.InverseTransformDirection(transform.TransformDirection(deltaPosition));
				
				break;
			case TouchScript.Gestures.Gesture.GestureState.Ended:
					canCollider = true;
					StartCoroutine(IgnoreColl());
				break;
			}
		}

		/// <summary>
		/// Ends the drop window opened on gesture end. If no correct target snapped the piece, its
		/// collider shrinks to zero and Update starts easing it back.
		/// </summary>
		IEnumerator IgnoreColl(){
					yield return new WaitForSeconds(0.2f);
					canCollider = false;

					if(!isCollider){
						GetComponent<CapsuleCollider>().radius = 0f;
						canTurn = true;
					}
		}

		void OnTriggerStay(Collider other){
			if(canCollider){
				for (int i = 0; i < correctTargets.Length; i++) {
					if(other.transform.name == correctTargets[i].transform.name && !isCollider){
						isCorrect = true;
						if(boyWear && wear == "Cueca"){
							gameManager.ChangeUnderwear(1);
						}
						else if(!boyWear && wear == "Cueca"){
							gameManager.ChangeUnderwear(3);
						}
					

					// && binds tighter than ||, so each wear string pairs with one point value.
					// For example "Bermuda" is accepted only when points is 4; otherwise one error
					// is counted per drag. A wear string not listed here is always accepted.
					if(wear == "Cueca" && gameManager.GetPoints() != 3 || wear == "Bermuda" && gameManager.GetPoints() != 4 || wear == "Camisa" && gameManager.GetPoints() != 5
						|| wear == "Meias" && gameManager.GetPoints() != 6 || wear == "Tenis" && gameManager.GetPoints() != 7){
						if(!isError){
							isError = true;
							gameManager.IncrementErrors();
						}
					}
					else{
						gameManager.IncrementPoints();
						correctTargets[i].FindChild("result").gameObject.SetActive(true);
						canTurn = false;
						isCollider = true;
						GetComponent<CapsuleCollider>().radius = 0;
						transform.localPosition = other.transform.localPosition;
					}
					transform.FindChild("DragIcon").GetComponent<SpriteRenderer>().sortingOrder = originalZ;
					}
				}

				if(canError){
					for (int i = 0; i < errorTargets.Length; i++) {
						if(other.transform.name == errorTargets[i].transform.name){
							if(!isError){
								isError = true;
								gameManager.IncrementErrors();
							}
							errorTargets[i].FindChild("result").gameObject.SetActive(true);
							if(showBtReset){
								btReset.gameObject.SetActive(true);
							}
						}
					}
				}
			}
		}
	/// <summary>
	/// Undoes a snap's point and sends the piece back through Update's return branch. It also hides
	/// the reset button, the drop object and every target's result marker.
	/// </summary>
	public void ResetDragDrop(){
		if(isCollider){
			gameManager.DecrementPoints();
		}
		canTurn = true;
		isCollider = false;
		canCollider = false;
		btReset.gameObject.SetActive(false);
		drop.gameObject.SetActive(false);

		for (int i = 0; i < correctTargets.Length; i++) {
			correctTargets[i].FindChild("result").gameObject.SetActive(false);
		}

		for (int i = 0; i < errorTargets.Length; i++) {
			errorTargets[i].FindChild("result").gameObject.SetActive(false);
		}
	}
}
