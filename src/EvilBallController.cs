/*
 * A physics-driven enemy ball wanders near the player, lunges at it, and plays impact sounds when
 * it collides with named scene objects. Update runs a state machine. State 0 waits until the
 * player is within minDistance, state 1 wanders with timed random pushes, and state 2 coasts after
 * an attack impulse. State 3 is entered when no ground lies below, and nothing in Update leaves
 * it; only ResetState sets the state back to 0. Every push is gated by a downward linecast against
 * layer 8 at the target point. PlayerOnRadius also refreshes attackDirection, which AttackIsSafe
 * and Attack read, so it must run before them.
 */
using UnityEngine;

public class EvilBallController : MonoBehaviour {
	
	public float attackDistance = 2.0f;
	public float attackForceFactor = 150; //Repeler a "romeo"
	
	public AudioClip hitClip;
	public AudioClip metalClip;
	
	/// <summary>
	/// Radius that wakes the ball from state 0; Start sets it to 5.
	/// </summary>
	float minDistance;
	GameObject player;
	
	bool attacking;
	
	Vector3 moveDirection;
	Vector3 propDirection; //Sentido de ruta a explorar
	Vector3 vertDirection; //Dirección hacia abajo
	Vector3 attackDirection; //Sentido de ataque
	
	/// <summary>
	/// Duration of the current push, from 1 to 4 as set by ResetTimer, compared against Time.time
	/// minus st.
	/// </summary>
	float moveTime; //tiempo de moverse en una dirección
	float st; //tiempo inicial en que se inicia el movimiento en una dirección
	
	/// <summary>
	/// Multiplier for the continuous force in MoveToProposal; propDirection is shorter than 3, so
	/// the force stays under 3 * 3500 = 10500.
	/// </summary>
	int forceFactor = 3500; //factor fuerza de movimiento
	
	/// <summary>
	/// 0 idle, 1 wandering, 2 attacking, 3 airborne.
	/// </summary>
	int state; //estado en el que se halla el enemigo
	
	AudioSource hitAudio;
	/// <summary>
	/// Minimum combined impact speed in ManageHit below which no sound plays.
	/// </summary>
	float hitThreshold=0.1f; //threshold de velocidad relativa en el choque

	
	public void Start () {
		this.player = PlayerController.instance.Target();
		this.moveDirection = new Vector3(0,0,0);
		this.propDirection = new Vector3(0,0,0);
		this.vertDirection = new Vector3(0,1,0);
		
		// Overrides whatever mass the Rigidbody had in the inspector; Attack's impulse is divided
		// by this mass.
		this.rigidbody.mass = 50;
		
		this.minDistance = 5.0f;
		
		this.ResetState();
		
		//Añadir audioSource
		this.hitAudio = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
	}
	
	
	public void Update () {
		
		switch(this.state) {
		case 0:
			// Besides the distance test, this call caches the vector to the player in
			// attackDirection.
			if (this.PlayerOnRadius(minDistance)) { //actúa si player cerca
				ProposeDirection();
				// If there is no layer 8 ground under the proposed point, the ball stays idle and
				// tries a new random direction next frame.
				if (ProposalIsSafe()) {
					MoveToProposal();
					ResetTimer();
					this.state=1;
				}
			}
			break;
		
		case 1: //aletorio (se pueden montar variantes muy currispis...)
			if (this.IsFlying()) {
				this.state=3;
				break;
			}
			
			// Jitters the attack range, so with attackDistance 2 the ball attacks anywhere from
			// 1.5 to 2.5 units away.
			float t1=Random.value-0.5f; //-0.5a0.5
			// The && order matters: PlayerOnRadius refreshes attackDirection before AttackIsSafe
			// checks the point halfway to the player.
			if (this.PlayerOnRadius(attackDistance+t1) && this.AttackIsSafe()) {
				this.Attack();
				ResetTimer();
				this.state=2;
			}
			
			// Looks one unit ahead along the current velocity; with no ground there, it picks a
			// safe new push or else stops dead.
			if (!DirectionIsSafe()) { //Si el impulso es inseguro...							
				ProposeDirection();
				
				if (ProposalIsSafe()) { //Si la propuesta es segura la prueba...						
					MoveToProposal();
					ResetTimer();
				}	
				else
					Brake();
			}
			
			
			float tiempo1=Time.time-this.st;
			// When the push time runs out the ball changes course even if the path is still safe.
			if (tiempo1 > this.moveTime) { //Si termina el tiempo asignado...
				
				ProposeDirection();
				if (ProposalIsSafe()) { //Si la propuesta es segura la prueba...						
					MoveToProposal();
					ResetTimer();
				}	
				else
					Brake();
			}
			
			break;
			
		case 2: //Ataque
			if (this.IsFlying()) {
				this.state=3;
				break;
			}
			
			// Unlike wandering, an unsafe path never brakes here, so the attack keeps its momentum
			// unless a safe redirect is found.
			if (!DirectionIsSafe()) {
				ProposeDirection();		
				if (ProposalIsSafe()) { //Si la propuesta es segura la prueba...						
					MoveToProposal();
					ResetTimer();
				}
			}
			
			float tiempo2=Time.time-this.st;
			// After 1 to 4 seconds of attacking, the ball goes back to wandering.
			if (tiempo2 > this.moveTime) { //Si termina el tiempo asignado...
				this.state=1;
			}			
			break;
			
		case 3: //Acaba de volar
			break;
		}
		
	}
	
	
	
	public virtual void ProposeDirection() {
		// radio lies in [-0.5, 0.5), so the offset length is the unit-circle sample times 2 times
		// a scale from 0.5 to 1.5; e.g. radio 0.2 allows up to 2.4 units.
		float radio=Random.value-0.5f;
		Vector2 direction2D=Random.insideUnitCircle*attackDistance*(1+radio);
		this.propDirection.x=direction2D.x;
		this.propDirection.y=0; //Nunca subirá
		this.propDirection.z=direction2D.y;
	}
	
	public virtual void ResetState() {
		this.state=0;
		this.rigidbody.Sleep();
		this.moveTime=0;
	}
	
	public virtual bool ProposalIsSafe() {
		// Tests the ground one unit below the point the push aims at; vertDirection is (0,1,0).
		Vector3 linepoint1=this.transform.position+this.propDirection;
		Vector3 linepoint2=linepoint1-this.vertDirection;
		// Bit mask 1 << 8, so only colliders on layer 8 count as ground.
		int layerType=256;//sólo el 8
		return Physics.Linecast(linepoint1, linepoint2, layerType);
	}
	
	public virtual void MoveToProposal() {
		this.moveDirection.x=this.propDirection.x;
		this.moveDirection.y=0; //Nunca subirá
		this.moveDirection.z=this.propDirection.z;
		this.rigidbody.AddForce(moveDirection*forceFactor);
	}
	
	public virtual bool IsFlying() {
		// Uses every layer, so any collider within one unit below keeps the ball out of state 3.
		return !Physics.Linecast(this.transform.position, this.transform.position-this.vertDirection);
	}
	
	public virtual bool DirectionIsSafe() {
		// With zero velocity, normalized is zero and the check falls directly below the ball
		// itself.
		Vector3 linepoint1=this.transform.position+this.rigidbody.velocity.normalized;
		Vector3 linepoint2=linepoint1-this.vertDirection;
		int layerType=256;//sólo el 8
		return Physics.Linecast(linepoint1, linepoint2, layerType);
	}
	
	public virtual void ResetTimer() {
		this.st=Time.time;
		// Random.value is in [0,1], so moveTime falls between 1 and 4.
		this.moveTime=1.0f+Random.value*3;
	}
	
	public virtual void Brake() { //Intento de frenada "inteligente"; pues lo dispara demasiado lejos a veces...
		// At speeds above 5 the body is also put to sleep before its velocity is zeroed.
		if (this.rigidbody.velocity.magnitude>5)
			this.rigidbody.Sleep();
		this.rigidbody.velocity=Vector3.zero;
	}
	
	public virtual bool PlayerOnRadius(float radius) {

		Vector3 myposition = this.transform.position;
		Vector3 playerposition = this.player.transform.position;

		// Side effect kept on purpose for AttackIsSafe and Attack, even when the player is out of
		// range.
		this.attackDirection = playerposition - myposition;

		float distance = Vector3.Distance(myposition, playerposition);
		if (distance>radius) return false;
		return true;
	
	}
	
	public virtual bool AttackIsSafe() {
		// Checks for ground at the midpoint between the ball and the player.
		Vector3 linepoint1=this.transform.position+this.attackDirection/2;
		Vector3 linepoint2=linepoint1-this.vertDirection;
		int layerType=256;//sólo el 8
		return Physics.Linecast(linepoint1, linepoint2, layerType);
	}
	
	public virtual void Attack() {
		this.moveDirection.x=this.attackDirection.x;
		this.moveDirection.y=0; //Nunca subirá
		this.moveDirection.z=this.attackDirection.z;
		// Impulse is the horizontal offset times 150; a player 2 units away gives 300, which
		// changes velocity by 300 / 50 = 6 units per second.
		this.rigidbody.AddForce(moveDirection*attackForceFactor, ForceMode.Impulse);
	}
	
	public virtual void PlayHit(float volume) {
		if (!this.hitClip) return;
		
		this.hitAudio.volume=volume;
		this.hitAudio.clip=this.hitClip;
		this.hitAudio.loop=false;
		// Silenced when the effects preference is 1, after a timeout, or before the game starts.
		this.hitAudio.mute = (Preferences.instance.fx == 1 || Game.instance.timedOut || !Game.instance.started);
		this.hitAudio.Play();
	}
	
	public virtual void PlayHitMetal(float volume) {
		if (!this.metalClip) return;
		
		this.hitAudio.volume=volume;
		this.hitAudio.clip=this.metalClip;
		this.hitAudio.loop=false;
		this.hitAudio.mute = (Preferences.instance.fx == 1 || Game.instance.timedOut || !Game.instance.started);
		this.hitAudio.Play();
	}
	
	
	
	/// <summary>
	/// Names not listed here make no sound; DeathBox is listed only to make that explicit.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision ) {
		float relativeVelocity = collision.relativeVelocity.magnitude;
		
		string collisionName=collision.gameObject.name;
		
		switch(collisionName) {
		case "Caja":
		case "Caja grande":
		case "Pared 1":
		case "Pared nueva":
		case "Pared nueva - Agujero":
		case "Pared nueva - Desconchon":
		case "Pared nueva - Hexagono":
		case "Pared nueva - Rota":
		case "Pared nueva - Rota enganche 1":
		case "Pared nueva - Rota enganche 2":
			this.ManageHit(collision, false);
			break;
		case "Tuerca":
		case "Tornillo":
		case "collider.tobera":
		case "collider.tuberiaC":
		case "collider.tuberiaR":
		case "Rueda dentada":
		case "Barandilla nueva":
		case "collider.martillo":
		case "collider.rueda":
		case "torretilla.collider":
		case "molinete3:Layer1":
			this.ManageHit(collision, true);
			break;
		case "rueda2:Layer2":
			this.ManageHit(collision, false);
			break;
				
			
		//Colliders de molinete1
		case "collider.aspa1.molinete1:Layer2":
		case "collider.aspa2.molinete1:Layer2":
			this.ManageHit(collision, true);
			break;
			
		//Colliders de hachas de ambrosio
		case "martillo.martillo0":
		case "martillo.martillo90":
		case "ambrosio2:Layer5": //Estructura
		case "ambrosio2:Layer7": //Columna
		case "Alnotix.collider":
			this.ManageHit(collision, true);
			break;
		
		// These cases have no body and fall through to the metal sound below.
		case "molinete3:Layer2":
		case "molinete3:Layer3":
		case "molinete3:Layer4":
		case "molinete3:Layer5":
		case "calnonix:Layer1": //Engranajes
		
		case "BolaSangrienta":
		case "BolaSangrienta1":
		case "BolaSangrienta2":
		case "BolaSangrienta3":
		case "BolaSangrienta4":
		case "BolaSangrienta5":
			this.ManageHit(collision, true);
			break;
			
		case "DeathBox":
			break;
		}		
	}
	
	
	public virtual void ManageHit(Collision collision, bool metal) {
		
		float choque=collision.relativeVelocity.magnitude;
		// Adds the ball's own speed, e.g. relative speed 3 plus own speed 2 gives 5 and a volume
		// of 2.5.
		choque+=this.rigidbody.velocity.magnitude; //más contundencia de impacto
		
		if (choque > hitThreshold) {
			ContactPoint contact = collision.contacts[0];
			var volume=choque/2;
			
			if (metal) this.PlayHitMetal(volume);
			else this.PlayHit(volume);			
		}
	}
	
}
