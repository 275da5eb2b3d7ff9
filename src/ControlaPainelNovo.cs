/*
 * The vehicle's dashboard: the headlight, parking-brake and indicator lamps, and the horn, indicator
 * and reverse sound objects, all switched with SetActive. Controles calls it and sets statusSetas,
 * which Update shows every frame.
 */
using UnityEngine;

public class ControlaPainelNovo : MonoBehaviour {
	public GameObject luzFarol;
	public GameObject luzEstac;
	public GameObject setaDir;
	public GameObject setaEsq;
	public GameObject somBuzina;
	public GameObject somSeta;
	public GameObject somRe;
	public int statusSetas = 0;

	void Update() {
		statusSetas = MostraSetas(statusSetas, setaDir, setaEsq);
	}

	// 1 lights the right arrow and 2 the left; 3 (luz nula) puts both out and returns 0, so the next
	// press of SetaDir or SetaEsq lights an arrow again. ControlaLuzes reads its own value the same way.
	public static int MostraSetas(int status, GameObject dir, GameObject esq) {
		dir.SetActive(status == 1);
		esq.SetActive(status == 2);
		if(status == 3) {
			return 0;
		}
		return status;
	}

	public void LigaLuz() {
		luzFarol.SetActive(true);
	}

	public void DesligaLuz() {
		luzFarol.SetActive(false);
	}

	public void LigaEstac() {
		luzEstac.SetActive(true);
	}

	public void DesligaEstac() {
		luzEstac.SetActive(false);
	}

	public void Buzina(bool tocar) {
		somBuzina.SetActive(tocar);
	}
}
