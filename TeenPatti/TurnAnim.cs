/*
 * Moves seat back and forth between its start and target positions, both captured when enabled, at
 * speed units per second. It returns seat to the start position when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnAnim : MonoBehaviour
{

		public Transform seat;
		public Transform target;
		private Vector3 targetPos;
		private Vector3 initialPos;
		public float speed = 1;
		private bool up = true;

		void Start ()
		{
	
		}

		void OnEnable ()
		{
				targetPos = target.position;
				initialPos = seat.position;
		}

		// Update is called once per frame
		void Update ()
		{

				if (up) {
						seat.position = Vector3.MoveTowards (seat.position, targetPos, Time.deltaTime * speed);
						// MoveTowards lands exactly on the goal, so this exact comparison reliably
						// flips direction.
						if (seat.position.Equals (targetPos)) {
								up = !up;
						}
				} else {
						seat.position = Vector3.MoveTowards (seat.position, initialPos, Time.deltaTime * speed);
						if (seat.position.Equals (initialPos)) {
								up = !up;
						}
				}
		}

		void OnDisable ()
		{
				seat.position = initialPos;
		}
}
