/*
 * The car's own lamps: headlights, brake lights and indicators, switched with SetActive. Controles
 * calls it and copies into statusSetas the same value it gives the panel.
 */
using UnityEngine;

public class ControlaLuzes : MonoBehaviour {
	public GameObject farol;
	public GameObject freios;
	public GameObject setaDir;
	public GameObject setaEsq;
	public int statusSetas = 0;

	void Update() {
		statusSetas = ControlaPainelNovo.MostraSetas(statusSetas, setaDir, setaEsq);
	}

	public void LigaFarol() {
		farol.SetActive(true);
	}

	public void DesligaFarol() {
		farol.SetActive(false);
	}

	public void LigaFreios() {
		freios.SetActive(true);
	}

	public void DesligaFreios() {
		freios.SetActive(false);
	}
}
