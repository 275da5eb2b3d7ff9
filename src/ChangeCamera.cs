/*
 * Picks which view the main camera takes, moving it between the transforms in cameraObj, and shows
 * either the maos renderer or the motorista object depending on the active view. Start applies the
 * saved "vEffects" and "nQuali" settings, then puts the camera on view 0. After that, the C key or
 * another script calling Change_Camera advances the view. The isFollow and mostraMaos arrays are
 * read with the same index as cameraObj, so they need at least as many entries.
 */
using UnityEngine;

public class ChangeCamera : MonoBehaviour {
	public GameObject[] cameraObj;
	public bool[] isFollow;
	public GameObject mCamera;
	public int camAtual;
	private float tempoProximaTroca;
	public float tempoTroca = 0.5f;
	public GameObject maos;
	public GameObject motorista;
	public bool[] mostraMaos;
	public Component[] componentesVisuais;

	void Start() {
		// Effects are switched on only when the stored value is exactly 1. A missing key reads as
		// 0 and leaves them off.
		if(PlayerPrefs.GetInt("vEffects") == 1) {
			LigaEfeitos();
		}else{
			DesligaEfeitos();
		}

		// A stored 0 gives a far clip plane of 500; any other value gives 1000.
		if(PlayerPrefs.GetInt("nQuali") == 0) {
			mCamera.GetComponent<Camera>().farClipPlane = 500;
		}else{
			mCamera.GetComponent<Camera>().farClipPlane = 1000;
		}

		mCamera.transform.position = cameraObj[0].transform.position;
		mCamera.transform.rotation = cameraObj[0].transform.rotation;
		// Tells whatever handles LigaDesliga on the camera object whether this view follows.
		mCamera.SendMessage("LigaDesliga", isFollow[0]);
		mCamera.transform.parent = cameraObj[0].transform;
		// When maos is assigned, the hands and the motorista object are always shown oppositely.
		// Without maos, only motorista is toggled, and only if it exists.
		if(maos) {
			if(mostraMaos[camAtual]) {
				motorista.SetActive(false);
				maos.GetComponent<Renderer>().enabled = true;
			}else{
				motorista.SetActive(true);
				maos.GetComponent<Renderer>().enabled = false;
			}
		}
		if(!maos && motorista) {
			if(mostraMaos[camAtual]){
				motorista.SetActive(false);
			}else{
				motorista.SetActive(true);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.C)){
			Change_Camera();
		}
	}

	/// <summary>
	/// Saving the flag lets the next Start restore the same state.
	/// </summary>
	public void LigaEfeitos() {
		mCamera.GetComponent<UnityStandardAssets.ImageEffects.Tonemapping>().enabled = true;
		mCamera.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().enabled = true;
		PlayerPrefs.SetInt("vEffects", 1);
	}

	public void DesligaEfeitos() {
		mCamera.GetComponent<UnityStandardAssets.ImageEffects.Tonemapping>().enabled = false;
		mCamera.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().enabled = false;
		PlayerPrefs.SetInt("vEffects", 0);
	}

	public void Change_Camera() {
		if(tempoProximaTroca < Time.time) {
			tempoProximaTroca = Time.time + tempoTroca;
			// Wraps to the first view after the last one. With three views, index 2 becomes 3,
			// which is past the last index, so it resets to 0.
			camAtual ++;
			if(camAtual > cameraObj.Length - 1)
				camAtual = 0;
			mCamera.transform.position = cameraObj[camAtual].transform.position;
			mCamera.transform.rotation = cameraObj[camAtual].transform.rotation;
			mCamera.SendMessage("LigaDesliga", isFollow[camAtual]);
			// Follow views are detached from the view transform, while fixed views are parented to
			// it so the camera moves with that mount.
			if(isFollow[camAtual])
				mCamera.transform.parent = null;
			else
				mCamera.transform.parent = cameraObj[camAtual].transform;
			if(maos) {
				if(mostraMaos[camAtual]) {
					motorista.SetActive(false);
					maos.GetComponent<Renderer>().enabled = true;
				}else{
					motorista.SetActive(true);
					maos.GetComponent<Renderer>().enabled = false;
				}
			}
			if(!maos && motorista) {
				if(mostraMaos[camAtual]){
					motorista.SetActive(false);
				}else{
					motorista.SetActive(true);
				}
			}
		}
	}
}
