/*
 * Routes the touch buttons to the vehicle. It keeps input values (acel, freio, currentSteer) for
 * other scripts to read and forwards lights, indicators and horn to ControlaPainelNovo and
 * ControlaLuzes when they exist. It cycles gears through Drivetrain, switches the UI screens in
 * todasTelas, and charges fuel against the money in mD. Scene objects are found in Start and
 * searched for again in Update while missing, so most calls check for them first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controles : MonoBehaviour {
	public ChangeCamera changeCamera;
	public float deadZone = 0.05f;
	public float sensit = 1f;
	public float tempoTotalVirar = 1f;
	public float tempoTotalCentralizar = 0.2f;
	public float acel, freio, setaDirecaoEsq, setaDirecaoDir;
	public bool statusEstac = true;
	public int statusFarol = 0;
	public ControlaPainelNovo painelVeiculo;
	public ControlaLuzes cLuzes;
	public GameObject[] botaoFarol;
	public GameObject[] botaoEstac;
	public GameObject[] setaMarcha;
	private float tempoProximaMarcha = 0.3f;
	public int qualMarcha = 1;
	public Drivetrain drivetrain;
	public int qualTela = 0;
	public GameObject[] todasTelas; //somentes para celular

	// Gasolina aqui
	public float combustivelPreco;
	public float quantidadeParaEncher = 0;
	public float totalCombustivel = 0;
	public Text textPrecoComb;
	public Text textTotalComb;
	public GameObject frasePararVeiculo;
	public float mD = 450.0f;
	public float mInertia = 4f;
	public Text textDinheiro;
	public float currentSteer;

	//Mapa, celular
	public GameObject camMap;
	public bool statusMap = true;
	private int contTentativaPainel = 3;

	void Start() {
		changeCamera = FindObjectOfType(typeof(ChangeCamera)) as ChangeCamera;
		painelVeiculo = FindObjectOfType(typeof(ControlaPainelNovo)) as ControlaPainelNovo;
		cLuzes = FindObjectOfType(typeof(ControlaLuzes)) as ControlaLuzes;
		// The initial button states match the defaults: parking brake on (statusEstac true) and
		// gear indicator 1, which Update later applies to the drivetrain.
		botaoFarol[1].SetActive(false);
		botaoEstac[0].SetActive(false);
		botaoEstac[1].SetActive(true);
		setaMarcha[0].SetActive(false);
		setaMarcha[1].SetActive(true);
		setaMarcha[2].SetActive(false);
		for(int a = 0; a < todasTelas.Length; a++) {
			todasTelas[a].SetActive(false);
		}
		todasTelas[0].SetActive(true);
		// Shows two decimals, so 450 is displayed as "$ 450.00".
		textDinheiro.text = "$ " + mD.ToString("0.00");
	}

	void Update() {
		if(!changeCamera) {
			changeCamera = FindObjectOfType(typeof(ChangeCamera)) as ChangeCamera;
		}
		// The panel is searched for on only the first three frames; after that a missing panel
		// stays null.
		if(contTentativaPainel > 0) {
			if(!painelVeiculo) {
				painelVeiculo = FindObjectOfType(typeof(ControlaPainelNovo)) as ControlaPainelNovo;
			}
			contTentativaPainel --;
		}
		if(!cLuzes) {
			cLuzes = FindObjectOfType(typeof(ControlaLuzes)) as ControlaLuzes;
		}
		if(!drivetrain) {
			drivetrain = FindObjectOfType(typeof(Drivetrain)) as Drivetrain;
			// The first drivetrain found is forced into manual gear 1 to match the gear arrow
			// shown at start.
			if(drivetrain) {
				drivetrain.gear = 1;
				drivetrain.automatic = false;
			}
		}
	}

	public void Acelerador() {
		// Holds 1 while pressed and 0 when released; this class does not scale or ramp it.
		acel = 1;
	}
	public void SoltaAcel() {
		acel = 0;
	}

	public void Freio() {
		freio = 1;
		if(cLuzes) {
			cLuzes.LigaFreios();
		}
}
	public void SoltaFreio() {
		freio = 0;
		if(cLuzes) {
			cLuzes.DesligaFreios();
		}
	}

	public void LigaFarol() {
		botaoFarol[0].SetActive(false);
		botaoFarol[1].SetActive(true);
		if(painelVeiculo) {
			painelVeiculo.LigaLuz();
		}
		if(cLuzes) {
			cLuzes.LigaFarol();
		}
	}

	public void DesligaFarol() {
		botaoFarol[0].SetActive(true);
		botaoFarol[1].SetActive(false);
		if(painelVeiculo) {
			painelVeiculo.DesligaLuz();
		}
		if(cLuzes) {
			cLuzes.DesligaFarol();
		}
	}

	public void LigaEstac() {
		botaoEstac[1].SetActive(true);
		botaoEstac[0].SetActive(false);
		statusEstac = true;
		if(painelVeiculo) {
			painelVeiculo.LigaEstac();
		}
	}

	public void DesligaEstac() {
		botaoEstac[1].SetActive(false);
		botaoEstac[0].SetActive(true);
		statusEstac = false;
		if(painelVeiculo) {
			painelVeiculo.DesligaEstac();
		}
	}

	public void Change_Camera() {
		changeCamera.Change_Camera();
	}

	public void SetaDirecaoEsq() {
		// Both release handlers set steering back to 0, whichever side was held.
		currentSteer = -1;
	}

	public void SoltaSetaDirecaoEsq() {
		currentSteer = 0;
	}

	public void SetaDirecaoDir() {
		currentSteer = 1;
	}

	public void SoltaSetaDirecaoDir() {
		currentSteer = 0;
	}

	public void SetaDir() {
		if(painelVeiculo) {
			// statusSetas 0 or 2 switches to right (1); from any other value it goes to 3. The
			// same value is copied to cLuzes so the panel and the lights agree.
			if(painelVeiculo.statusSetas == 0 || painelVeiculo.statusSetas == 2) {
				painelVeiculo.statusSetas = 1; // Seta Direita
				if(cLuzes) {
					cLuzes.statusSetas = 1;
				}
				painelVeiculo.somSeta.SetActive(true);
			}else{
				painelVeiculo.statusSetas = 3; // Luz nula
				if(cLuzes) {
					cLuzes.statusSetas = 3;
				}
				painelVeiculo.somSeta.SetActive(false);
			}
		}
	}

	public void SetaEsq() {
		if(painelVeiculo) {
			if(painelVeiculo.statusSetas == 0 || painelVeiculo.statusSetas == 1) {
				painelVeiculo.statusSetas = 2; // Seta Esquerda
				if(cLuzes) {
					cLuzes.statusSetas = 2;
				}
				painelVeiculo.somSeta.SetActive(true);
			}else{
				painelVeiculo.statusSetas = 3; // Luz nula
				if(cLuzes) {
					cLuzes.statusSetas = 3;
				}
				painelVeiculo.somSeta.SetActive(false);
			}
		}
	}

	public void TrocaMarcha() {
		// The 0.3 s gap blocks repeated presses. Shifting cycles 0, 1, 2. Past 2 it returns to 0
		// only when velo times 3.6 is below 1: velo 0.2 gives 0.72, so it resets; velo 5 gives 18,
		// so it stays at 2.
		if(Time.time > tempoProximaMarcha) {
			qualMarcha ++;
			tempoProximaMarcha = Time.time + 0.3f;
			if(qualMarcha > 2) {
				if(drivetrain.velo*3.6f < 1) {
					qualMarcha = 0;
				}else{
					qualMarcha = 2;
				}
			}
			for(int a = 0; a < setaMarcha.Length; a++) {
				setaMarcha[a].SetActive(false);
			}
			setaMarcha[qualMarcha].SetActive(true);
			// Indices 0 and 1 set the gear directly in manual. Index 2 turns on automatic and
			// raises the gear to 2 only if it is lower, so a higher automatic gear is kept.
			if(qualMarcha < 2) {
				drivetrain.gear = qualMarcha;
				drivetrain.automatic = false;
			}else{
				drivetrain.automatic = true;
				if(drivetrain.gear < 2) {
					drivetrain.gear = qualMarcha;
				}
			}
		}
		// Runs on every call, even one blocked by the delay, so the reverse sound always follows
		// qualMarcha 0.
		if(qualMarcha == 0) {
			if(painelVeiculo) {
				painelVeiculo.somRe.SetActive(true);
			}
		}else{
			if(painelVeiculo) {
				painelVeiculo.somRe.SetActive(false);
			}
		}
	}

	public void BuzinaOn() {
		if(painelVeiculo) {
			painelVeiculo.Buzina(true);
		}
	}

	public void BuzinaOff() {
		if(painelVeiculo) {
			painelVeiculo.Buzina(false);
		}
	}

	public void TrocaTela(int qTela) {
		for(int a = 0; a < todasTelas.Length; a++) {
			todasTelas[a].SetActive(false);
		}
		// qTela must be a valid index; only that screen stays active.
		todasTelas[qTela].SetActive(true);
	}

	public void PagaCombustivel() {
		FuelTank tanque = FindObjectOfType(typeof(FuelTank)) as FuelTank;
		// Uses quantidadeParaEncher and totalCombustivel as they stand; this method does not
		// compute either. For example, mD 450 with a total of 30 leaves 420, shown as "$ 420.00".
		// It then returns to screen 0.
		tanque.currentFuel = tanque.currentFuel + quantidadeParaEncher;
		mD = mD - totalCombustivel;
		textDinheiro.text = "$ " + mD.ToString("0.00");
		TrocaTela(0);
	}

	public void MudaMapa() {
		// statusMap starts true, so the first press hides camMap.
		statusMap = !statusMap;
		camMap.SetActive(statusMap);
	}
}
