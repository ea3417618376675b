/*
 * Steers the target ball's rigidbody from one hand tracked by LeapMotion. Each Update polls the
 * device and disengages on death, pause, timeout, level end, or anything other than exactly one
 * valid hand. Before the game starts, it only flags a swipe when the hand moved sideways. During
 * play, a palm closer than nearZ engages control, sets the outline width and the ball's red
 * channel from depth, and turns sideways motion and depth into forces for MoveBall.
 */
using System;
using Leap;
using UnityEngine;

[Serializable]
public class BallController_Leap : MonoBehaviour {	

	public GameObject target;
	
	public float force = 90f;
	
	public float velocityLimit = 5f;
	
	public float thresholdX = 250;
	
	public float nearZ = 25;
	public float farZ = -25;
	
	public float smoothing = 0.25f;
	
	public float brake = 0.7f;
	
	public GameObject outline;
	
	private Rigidbody rb;
	
	private float rf;
	
	private Renderer re;
	private Renderer re2;
	
	private float zDiff;
	
	private Vector3 lastPosition;
	
	private bool lastInvalid;
	
	private bool engaged;
	
	private float advanceForce = 600;
	
	public void Awake () {
		rb = target.rigidbody;
		
		re = outline.renderer;
		re2 = target.renderer;
		
		rf = VDisplay.ppu;
		// The distance between the two depth limits, used to normalize palm depth; with the
		// defaults it is 50.
		zDiff = Mathf.Abs(nearZ-farZ);
	}
	
	
	public void Start () {

	}
	
	public void Update () {
				
		LeapMotion lm = LeapMotion.instance;
		lm.EarlyUpdate();
		
		if (!lm.isConnected)
			return;
		
		
		if (PlayerController.instance.Dying())
			UnEngage();
		
		else if (Game.instance.paused)
			UnEngage();
		
		else if (Game.instance.timedOut)
			UnEngage();
		
		else if (Game.instance.levelCompleted)
			UnEngage();
		
		else if (lm.frame.Hands.Count != 1) {
			
			lastInvalid = true;
			
			UnEngage();
		
		} else {
			
			Leap.Hand hand = lm.frame.Hands[0];
			
			if (!hand.IsValid) {
				
				lastInvalid = true;
				
				UnEngage();
				
			} else if (!Game.instance.started) {
				
				Leap.Vector delta = hand.Translation(lm.controller.Frame(1));

				if (Mathf.Abs(delta.x) < 5) {
					LeapMouse.swipeGesture = false;
				} else {
					LeapMouse.swipeGesture = true;
				}
				
			} else {		

				Leap.Vector _pos = hand.PalmPosition;
				Vector3 position = new Vector3(_pos.x, _pos.y, _pos.z);
				
				if (position.z < nearZ) {
				
					// (z + nearZ)/zDiff maps depth onto the lerp range. With the defaults, z = 0
					// gives 0.5 and an outline width of 0.0020.
					float outlineWidth = Mathf.Lerp(0.0030f, 0.0010f, (position.z + nearZ)/zDiff);
					re.material.SetFloat("_Outline", outlineWidth);
					outline.SetActive(true);
					
					float currentRed = Mathf.Lerp(0, 1, (position.z + nearZ)/zDiff);
					Color thisColor = re2.material.color; thisColor.r = currentRed; re2.material.color = thisColor;
					
					engaged = true;
					
					Inactivity.instance.ResetTime();
					
				} else {
					
					lastInvalid = true;
					
					engaged = false;
				}
								
				if (!engaged) {
					
					UnEngage();
					
					// Braking happens only while not launching and while vertical speed is at most
					// 0.25; it scales the velocity by brake every frame.
					if (!Flags.launching)
						if (Mathf.Abs(rb.velocity.y) <= 0.25f)
							rb.velocity = rb.velocity*brake;
				}
				
				// After any frame without a usable hand, lastPosition is reset from the current
				// palm, so the first delta is zero instead of a jump.
				if (lastInvalid) {
					lastInvalid = false;
					
					lastPosition.x = position.x;
					lastPosition.y = position.y;
					lastPosition.z = position.z;
				}
				
				if (!engaged)
					return;
				
				Vector3 difference = position - lastPosition;
				
				// Sideways movement is capped at 20 per frame before scaling; with sensitivity 0,
				// the largest dx is 20·40·2 = 1600.
				if (Mathf.Abs(difference.x) > 20)
					difference.x = 20*Mathf.Sign(difference.x);
				
				float ratioFactorX = (Preferences.instance.sensitivity+1)*40;
				float dx = difference.x*ratioFactorX*2;
				
				float dz = position.z;
				
				if (dz < farZ)
					dz = farZ;
				
				if (dz > nearZ)
					dz = nearZ;
				
				// Depth is clamped to farZ..nearZ, so dz is zero or negative. MoveBall receives
				// -dz, so a palm pushed further past nearZ gives more forward force.
				dz = (dz - nearZ)*advanceForce*Time.deltaTime;
				
				if (dx != 0 || dz != 0)
					MoveBall(dx, -dz);
				
				lastPosition.x = position.x;
				lastPosition.y = position.y;
				lastPosition.z = position.z;
			}
		}
	}
	
	public void UnEngage () {
		Color thisColor = re2.material.color;
		thisColor.r = 1; re2.material.color = thisColor;
		
		outline.SetActive(false);
	}	
	
	public void MoveBall (float dx, float dz) {
		float td = force*Time.deltaTime;
		Transform camTransform = Camera.main.transform;
	
		Vector3 difZ = camTransform.TransformDirection(Vector3.forward);
		difZ.y = -0.2f;
		rb.AddForce(difZ*td*dz);
		
		Vector3 difX = camTransform.TransformDirection(Vector3.right);
		difX.y = -0.2f;
		rb.AddForce(difX*td*dx);
		
		if (!Flags.launching)
			rb.velocity = Vector3.ClampMagnitude(rb.velocity, velocityLimit);
	}
	
}
