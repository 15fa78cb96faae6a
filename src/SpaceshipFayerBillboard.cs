/*
 * Each frame aims billboardObject at this object's position plus the camera's forward direction,
 * using the camera's up, so when the two share a position it faces along the camera's view.
 */
using UnityEngine;
using Zenject;

public class SpaceshipFayerBillboard : MonoBehaviour {
	[Inject(Id = "BillBoardCamera")]
	private Camera billboardCamera;

	[SerializeField] private Transform billboardObject;
	
	private void Update() {
		billboardObject.LookAt(transform.position + billboardCamera.transform.rotation * Vector3.forward,
			billboardCamera.transform.rotation * Vector3.up);
	}
}
