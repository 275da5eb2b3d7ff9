/*
 * Sits on the camera object and receives LigaDesliga from ChangeCamera. While on, the camera keeps the
 * offset from alvo (the vehicle) that it had when it was switched on; off, the camera is left alone.
 */
using UnityEngine;

public class SegueVeiculo : MonoBehaviour {
	public Transform alvo;
	public bool ligado;
	private Vector3 distancia;

	public void LigaDesliga(bool liga) {
		ligado = liga;
		distancia = transform.position - alvo.position;
	}

	void LateUpdate() {
		if(ligado) {
			transform.position = alvo.position + distancia;
		}
	}
}
