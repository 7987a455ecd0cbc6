/*
 * Moves a NavMesh agent to random points inside its parent's box collider, waiting a random time
 * between minTime and maxTime between trips. In single player the enemy picks its own targets. In
 * multiplayer only the master client picks them and sends them through the local Player's
 * MoveEnemy, and each enemy moves only when a move event carries its own view ID.
 */
using System;
using System.Collections;
using UnityEngine;

public class enemy : Photon.MonoBehaviour 
{
	public float speed;
	public float minTime;
	public float maxTime;
	private NavMeshAgent nav;
	private Vector3 destino;
	private Vector3 boundMin;
	private Vector3 boundMax;
	public bool trackMovement;
	private bool isMoving;
	public Animator animator;
	[SerializeField]
	private GameObject enemyFootPart;
	private ParticleSystem ps;


	IEnumerator Start ()
	{
		ObjectManager.Instance.enemy.enemyMove += move;
		ObjectManager.Instance.enemy.enemyMoveToPos += moveToPos;

		ps = enemyFootPart.GetComponent<ParticleSystem> ();
		ps.enableEmission = false;

		// The bounds are read once at start, so later moving or resizing the parent does not
		// change the area the enemy walks in.
		boundMin = transform.parent.GetComponent<BoxCollider> ().bounds.min;
		boundMax = transform.parent.GetComponent<BoxCollider>().bounds.max;


		nav = GetComponent<NavMeshAgent>();
		if(speed <= 0){
			speed = 1;
		}
		nav.speed = speed;




	
		if (NetworkManager.Instance.isSinglePlayer) {
			StartCoroutine (SendSingleMove (0.0f));
		
		} else {
			while(!PhotonNetwork.inRoom)
				yield return null;
			if (PhotonNetwork.isMasterClient)
				StartCoroutine (SendMove (0.0f));
		}

	}

	IEnumerator SendSingleMove (float secs)
	{
		yield return new WaitForSeconds (secs);



		// Y is 0 and x and z fall inside the parent's box. For example, bounds from (-5,0,-5) to
		// (5,2,5) can give a point such as (3.1,0,-2.4).
		destino = new Vector3(UnityEngine.Random.Range(boundMin.x, boundMax.x), 0, UnityEngine.Random.Range(boundMin.z, boundMax.z));

		nav.SetDestination(destino);
		animator.SetBool("dogRun", true);
		ps.enableEmission = true;
	
		isMoving = true;

		StartCoroutine (enemyMove ());

	}
		
		

	IEnumerator enemyMove ()
	{
		// Waits half a second before checking, so the arrival test does not run in the same frame
		// that the destination is set.
		yield return new WaitForSeconds(0.5f);

		while (isMoving) {

			if ( nav.remainingDistance < 1 ) {
				
		

				ps.enableEmission = false;
				animator.SetBool("dogRun", false);

				if(!NetworkManager.Instance.isSinglePlayer) {
					
					if (PhotonNetwork.isMasterClient)

						StartCoroutine (SendMove (UnityEngine.Random.Range (minTime, maxTime)));

				} else {

					StartCoroutine (SendSingleMove (UnityEngine.Random.Range (minTime, maxTime)));

				}
					


				// Clearing the flag ends this loop, and SendMove also needs it to be false before
				// it picks a new target.
				isMoving = false;
				
			}
			yield return null;

		}

	}

	public void OnPhotonPlayerConnected(PhotonPlayer other)
	{
		if (PhotonNetwork.isMasterClient) {
			
			// Sends a newly joined player this enemy's current position and target so that its
			// copy can match.
			NetworkManager.Instance.Player.GetComponent<Player> ().MoveEnemy (transform.position, destino, photonView.viewID, other);

		}
	}



	IEnumerator SendMove (float waitForSeconds)
	{
		yield return new WaitForSeconds (waitForSeconds);

		if (PhotonNetwork.isMasterClient & !isMoving && NetworkManager.Instance.Player != null) {

			destino = new Vector3(UnityEngine.Random.Range(boundMin.x, boundMax.x), 0, UnityEngine.Random.Range(boundMin.z, boundMax.z));

			NetworkManager.Instance.Player.GetComponent<Player>().MoveEnemy(destino,photonView.viewID);
		}
	}


	public void move(Vector3 destino, int viewID)
	{
		
		if (viewID == photonView.viewID) {

			nav.SetDestination (destino);
			animator.SetBool("dogRun", true);
			ps.enableEmission = true;
			isMoving = true;
			StartCoroutine (enemyMove ());

		}
	}


	public void moveToPos(Vector3 pos,Vector3 destino, int viewID)
	{
			if (viewID == photonView.viewID) {

				nav.SetDestination (destino);
				animator.SetBool("dogRun", true);
				ps.enableEmission = true;
				isMoving = true;
				StartCoroutine (enemyMove ());

			}
	}
		



}
