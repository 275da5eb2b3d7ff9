// The start: does the engine's part. Builds the game's scene, then runs one frame for each typed line
// (the README lists them), with the real time since the last line, and prints what a player would see.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Holds the scene's references so that Main, Estado, Executa and the tests reach the same objects.
/// Each call to Monta starts a new scene and points every field at the newly built objects.
/// </summary>
public static class Cena {
	public static GameObject camera;
	public static Transform veiculo;
	public static ChangeCamera changeCamera;
	public static Controles controles;
	public static SegueVeiculo segue;
	public static Drivetrain drivetrain;
	public static FuelTank tanque;

	/// <summary>
	/// The GameObject constructor adds the object to Engine.Objects, so the creation order here is
	/// the scene order. Inactive objects are skipped by FindObjectOfType, by the script list of a
	/// frame and by the ativos line in Estado.
	/// </summary>
	static GameObject Objeto(string nome, bool ativo = true) {
		var objeto = new GameObject(nome);
		objeto.SetActive(ativo);
		return objeto;
	}

	/// <summary>
	/// The rotation is built from raw values and is not normalized; giro 0 gives (0, 0, 0, 1).
	/// NaVista compares the camera's position and rotation with these values exactly.
	/// </summary>
	static GameObject Vista(string nome, Vector3 posicao, float giro) {
		var vista = Objeto(nome);
		vista.transform.position = posicao;
		vista.transform.rotation = new Quaternion(0, giro, 0, 1);
		return vista;
	}

	/// <summary>
	/// Monta only creates objects and sets fields. No Start runs until the next Engine.Frame, so
	/// Main and the tests call a frame right after it. Scene order also fixes the order of Start
	/// and Update, and the order of names in Estado.
	/// </summary>
	public static void Monta() {
		Engine.NewScene();
		// Controles comes first, so that typed names reach its buttons before the panel's or lights' methods.
		controles = Objeto("Controles").AddComponent<Controles>();
		controles.botaoFarol = new[] { Objeto("BotaoLigaFarol"), Objeto("BotaoDesligaFarol") };
		controles.botaoEstac = new[] { Objeto("BotaoPuxaEstac"), Objeto("BotaoSoltaEstac") };
		controles.setaMarcha = new[] { Objeto("MarchaR"), Objeto("MarchaN"), Objeto("MarchaD") };
		controles.todasTelas = new[] { Objeto("TelaPainel"), Objeto("TelaPosto") };
		controles.textDinheiro = Objeto("Dinheiro").AddComponent<Text>();
		controles.camMap = Objeto("Mapa");

		var carro = Objeto("Veiculo");
		veiculo = carro.transform;
		drivetrain = carro.AddComponent<Drivetrain>();
		tanque = carro.AddComponent<FuelTank>();

		camera = Objeto("Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<Tonemapping>();
		camera.AddComponent<ColorCorrectionCurves>();
		segue = camera.AddComponent<SegueVeiculo>();
		// LigaDesliga reads alvo.position, so alvo must be set before the first call to
		// LigaDesliga.
		segue.alvo = veiculo;
		changeCamera = Objeto("Cameras").AddComponent<ChangeCamera>();
		// Only view 1 has isFollow set, and only view 0 has mostraMaos set. NaVista relies on both
		// facts.
		changeCamera.cameraObj = new[] { Vista("VistaInterna", new Vector3(-0.4f, 1.2f, 0.2f), 0), Vista("VistaSegue", new Vector3(0, 3, -8), 0.1f), Vista("VistaFixa", new Vector3(12, 2, 40), 0.9f) };
		changeCamera.isFollow = new[] { false, true, false };
		changeCamera.mostraMaos = new[] { true, false, false };
		changeCamera.mCamera = camera;
		changeCamera.maos = Objeto("Maos");
		// Estado and the tests read maos.GetComponent<Renderer>().enabled. Without this Renderer,
		// GetComponent returns null and that read throws.
		changeCamera.maos.AddComponent<Renderer>();
		changeCamera.motorista = Objeto("Motorista");

		var painel = Objeto("Painel").AddComponent<ControlaPainelNovo>();
		// PainelEstac is the only panel or light object created active.
		painel.luzFarol = Objeto("PainelFarol", false);
		painel.luzEstac = Objeto("PainelEstac");
		painel.setaDir = Objeto("PainelSetaDir", false);
		painel.setaEsq = Objeto("PainelSetaEsq", false);
		painel.somBuzina = Objeto("SomBuzina", false);
		painel.somSeta = Objeto("SomSeta", false);
		painel.somRe = Objeto("SomRe", false);
		var luzes = Objeto("Luzes").AddComponent<ControlaLuzes>();
		luzes.farol = Objeto("Farol", false);
		luzes.freios = Objeto("LuzFreio", false);
		luzes.setaDir = Objeto("SetaDir", false);
		luzes.setaEsq = Objeto("SetaEsq", false);
	}

	/// <summary>
	/// The parent shows "-" when the camera has no parent, because the implicit bool is true for
	/// any non-null object. Estado needs Monta to have run, since before that the static fields are
	/// null.
	/// </summary>
	public static string Estado() {
		var vista = camera.transform;
		return "ativos: " + string.Join(" ", Engine.Objects.Where(o => o.activeSelf).Select(o => o.name))
			+ $"\ncamera: vista {changeCamera.camAtual}, pai {(vista.parent ? vista.parent.gameObject.name : "-")}, segue {segue.ligado}, posicao {vista.position}"
			+ $", efeitos {camera.GetComponent<Tonemapping>().enabled}/{camera.GetComponent<ColorCorrectionCurves>().enabled}, far {camera.GetComponent<Camera>().farClipPlane}"
			+ $", maos {changeCamera.maos.GetComponent<Renderer>().enabled}, motorista {changeCamera.motorista.activeSelf}"
			+ $"\nacel {controles.acel}, freio {controles.freio}, volante {controles.currentSteer}, seta de marcha {controles.qualMarcha}, gear {drivetrain.gear}"
			+ $", automatico {drivetrain.automatic}, velo {drivetrain.velo}, dinheiro {controles.textDinheiro.text}, combustivel {tanque.currentFuel}, mapa {controles.statusMap}";
	}

	// False when no scene script has a public method or field of that name.
	public static bool Executa(string nome, string valor) {
		// DeclaredOnly limits the search to members declared on the script's own class. Inherited
		// members such as enabled or name return false.
		const BindingFlags publico = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		// Every parameter gets the same typed text, parsed with the invariant culture, so "0.5"
		// always means a half. With no text, valor is null, and converting it to a value type
		// throws; Main catches that.
		object Valor(Type tipo) => Convert.ChangeType(valor, tipo, CultureInfo.InvariantCulture);
		// The search stops at the first script that declares the name, so later scripts with the
		// same member are never touched.
		foreach(var script in Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>())) {
			var metodo = script.GetType().GetMethod(nome, publico);
			var campo = script.GetType().GetField(nome, publico);
			metodo?.Invoke(script, metodo.GetParameters().Select(p => Valor(p.ParameterType)).ToArray());
			campo?.SetValue(script, Valor(campo.FieldType));
			if(metodo != null || campo != null) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The zero-second first frame runs every Start before the first state is printed.
	/// </summary>
	static void Main() {
		Monta();
		Engine.Frame(0);
		Console.WriteLine(Estado());
		var relogio = Stopwatch.StartNew();
		string linha;
		while((linha = Console.ReadLine()) != null) {
			// A frame lasts as long as the real wait for the line, typing included.
			var segundos = (float)relogio.Elapsed.TotalSeconds;
			relogio.Restart();
			// The line splits at the first space only, so "velo 5" gives ["velo", "5"]. An empty
			// line gives no parts, and its frame runs with no event.
			var partes = linha.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
			// The event runs after Start and before Update and LateUpdate, so this frame's Update
			// already sees the typed change.
			Engine.Frame(segundos, () => {
				// In place of physics, the vehicle moves forward by velo metres a second.
				veiculo.position += new Vector3(0, 0, drivetrain.velo * segundos);
				try {
					// "C" is not looked up as a name; it only becomes a released C key for this
					// frame.
					if(partes.Length > 0 && partes[0] != "C" && !Executa(partes[0], partes.ElementAtOrDefault(1))) {
						Console.WriteLine("Nome desconhecido: " + partes[0]);
					}
				}catch(Exception e) {
					// A method called by reflection has its exception wrapped, so InnerException
					// holds the real message. Conversion errors arrive unwrapped.
					Console.WriteLine("Erro: " + (e.InnerException ?? e).Message);
				}
			}, partes.FirstOrDefault() == "C" ? new[] { KeyCode.C } : new KeyCode[0]);
			Console.WriteLine(Estado());
		}
	}
}
