// One test a job, through the example's scene and the stand-in engine's frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The stand-in's scene and time are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a new scene, but Time.time keeps growing and PlayerPrefs.txt stays in the
/// working directory between tests.
/// </summary>
public class Testes {
	/// <summary>
	/// c reads Cena.controles at every use, so after Monta it names the new Controles.
	/// </summary>
	static Controles c => Cena.controles;
	static (bool, bool) Efeitos => (Cena.camera.GetComponent<Tonemapping>().enabled, Cena.camera.GetComponent<ColorCorrectionCurves>().enabled);

	/// <summary>
	/// The 1-second frame runs every Start and one Update, and it moves Time.time on.
	/// </summary>
	static void Inicia() {
		Cena.Monta();
		Engine.Frame(1);
	}

	// The active scene objects whose names hold any of the parts, in scene order.
	static string Ativos(params string[] partes) =>
		string.Join(" ", Engine.Objects.Where(o => o.activeSelf && partes.Any(o.name.Contains)).Select(o => o.name));

	/// <summary>
	/// The arrows change in Update and not at the press, hence the frame. "Seta" also matches
	/// SomSeta.
	/// </summary>
	static string Seta(Action botao) {
		botao();
		Engine.Frame(1);
		return Ativos("Seta");
	}

	// The camera stands on view n of the scene, where only view 1 follows and only view 0 shows the hands.
	static void NaVista(int n) {
		// The camera must copy the view's position and rotation. It is parented to the view,
		// except for view 1, which has no parent, so SegueVeiculo can move it.
		var vista = Cena.changeCamera.cameraObj[n].transform;
		var camera = Cena.camera.transform;
		Assert.Equal((n, vista.position, vista.rotation, n == 1 ? null : vista), (Cena.changeCamera.camAtual, camera.position, camera.rotation, camera.parent));
		// Ativos gives "" when Motorista is inactive, which explains "True ".
		Assert.Equal(n == 0 ? "True " : "False Motorista", $"{Cena.changeCamera.maos.GetComponent<Renderer>().enabled} {Ativos("Motorista")}");
	}

	/// <summary>
	/// The frame runs first so that the time since the last change grows before TrocaMarcha is
	/// called.
	/// </summary>
	static string Marcha(float segundos) {
		Engine.Frame(segundos);
		c.TrocaMarcha();
		return $"{Cena.drivetrain.gear} {Cena.drivetrain.automatic} {Ativos("Marcha", "SomRe")}";
	}

	/// <summary>
	/// Deleting the file first leaves only the keys set here. With vEffects 2 and no nQuali, the
	/// effects go off, far is 500, and vEffects is saved back as 0.
	/// </summary>
	[Theory]
	[InlineData(1, 1, true, 1000)]
	[InlineData(2, null, false, 500)]
	public void Start_aplica_os_ajustes_salvos(int vEffects, int? nQuali, bool ligados, float far) {
		File.Delete("PlayerPrefs.txt");
		PlayerPrefs.SetInt("vEffects", vEffects);
		if(nQuali != null) {
			PlayerPrefs.SetInt("nQuali", nQuali.Value);
		}
		Inicia();
		Assert.Equal((ligados, ligados), Efeitos);
		Assert.Equal(far, Cena.camera.GetComponent<Camera>().farClipPlane);
		Assert.Equal(ligados ? 1 : 0, PlayerPrefs.GetInt("vEffects"));
	}

	[Fact]
	public void Vistas_comecam_na_0_e_trocam_pela_tecla_pelo_metodo_e_pelo_botao_com_intervalo() {
		Inicia();
		NaVista(0);
		Engine.Frame(1, null, KeyCode.C);
		NaVista(1);
		c.Change_Camera();
		NaVista(1);
		Engine.Frame(0.6f);
		Cena.changeCamera.Change_Camera();
		NaVista(2);
		Engine.Frame(0.6f);
		c.Change_Camera();
		NaVista(0);
	}

	[Fact]
	public void Efeitos_sao_salvos_e_voltam_no_proximo_Start() {
		// Each Inicia is a new scene whose Start reads the saved setting. DesligaEfeitos acts at
		// once and is also saved.
		Inicia();
		Cena.changeCamera.LigaEfeitos();
		Inicia();
		Assert.Equal((true, true), Efeitos);
		Cena.changeCamera.DesligaEfeitos();
		Assert.Equal((false, false), Efeitos);
		Inicia();
		Assert.Equal((false, false), Efeitos);
	}

	[Fact]
	public void Vista_que_segue_leva_a_camera_com_o_veiculo_e_a_fixa_nao() {
		// Following: the camera keeps its offset in LateUpdate. Fixed: it stays at view 2's
		// position.
		Inicia();
		c.Change_Camera();
		var antes = Cena.camera.transform.position;
		Cena.veiculo.position += new Vector3(0, 0, 5);
		Engine.Frame(1);
		Assert.Equal(antes + new Vector3(0, 0, 5), Cena.camera.transform.position);
		c.Change_Camera();
		Cena.veiculo.position += new Vector3(0, 0, 5);
		Engine.Frame(1);
		Assert.Equal(Cena.changeCamera.cameraObj[2].transform.position, Cena.camera.transform.position);
	}

	[Fact]
	public void Controles_comeca_com_farol_apagado_freio_puxado_marcha_1_e_tela_0() {
		Inicia();
		Assert.Same(Cena.changeCamera, c.changeCamera);
		Assert.True(c.painelVeiculo && c.cLuzes);
		Assert.Equal("BotaoLigaFarol BotaoSoltaEstac MarchaN TelaPainel", Ativos("Botao", "Marcha", "Tela"));
		Assert.Equal("$ 450.00", c.textDinheiro.text);
	}

	[Fact]
	public void Update_poe_o_cambio_em_1_manual_e_procura_o_painel_so_nos_tres_primeiros_quadros() {
		// This calls Monta without Inicia so that gear and automatic are set before the first
		// frame. With Painel inactive for three frames, the later presses light neither the
		// panel's arrows nor the car's.
		Cena.Monta();
		Cena.drivetrain.gear = 3;
		Cena.drivetrain.automatic = true;
		var painel = Engine.Objects.First(o => o.name == "Painel");
		painel.SetActive(false);
		Engine.Frame(1);
		Assert.Equal((1, false), (Cena.drivetrain.gear, Cena.drivetrain.automatic));
		Engine.Frame(1);
		Engine.Frame(1);
		painel.SetActive(true);
		Assert.Equal("", Seta(c.SetaDir));
		Assert.Equal("", Seta(c.SetaEsq));
	}

	[Fact]
	public void Pedais_e_volante() {
		Inicia();
		c.Acelerador();
		c.Freio();
		c.SetaDirecaoEsq();
		Assert.Equal((1f, 1f, -1f, "LuzFreio"), (c.acel, c.freio, c.currentSteer, Ativos("LuzFreio")));
		c.SoltaAcel();
		c.SoltaFreio();
		c.SoltaSetaDirecaoEsq();
		Assert.Equal((0f, 0f, 0f, ""), (c.acel, c.freio, c.currentSteer, Ativos("LuzFreio")));
		c.SetaDirecaoDir();
		Assert.Equal(1, c.currentSteer);
		c.SoltaSetaDirecaoDir();
		Assert.Equal(0, c.currentSteer);
	}

	[Fact]
	public void Farol_freio_de_estacionamento_e_buzina() {
		Inicia();
		c.LigaFarol();
		Assert.Equal("BotaoDesligaFarol PainelFarol Farol", Ativos("Farol"));
		c.DesligaFarol();
		Assert.Equal("BotaoLigaFarol", Ativos("Farol"));
		c.DesligaEstac();
		Assert.Equal((false, "BotaoPuxaEstac"), (c.statusEstac, Ativos("Estac")));
		c.LigaEstac();
		Assert.Equal((true, "BotaoSoltaEstac PainelEstac"), (c.statusEstac, Ativos("Estac")));
		c.BuzinaOn();
		Assert.Equal("SomBuzina", Ativos("Buzina"));
		c.BuzinaOff();
		Assert.Equal("", Ativos("Buzina"));
	}

	[Fact]
	public void Setas_acendem_apagam_e_voltam_a_acender() {
		// The second SetaDir press puts everything out and resets both statuses to 0; the third
		// press lights the arrow again.
		Inicia();
		Assert.Equal("PainelSetaDir SomSeta SetaDir", Seta(c.SetaDir));
		Assert.Equal("", Seta(c.SetaDir));
		Assert.Equal((0, 0), (c.painelVeiculo.statusSetas, c.cLuzes.statusSetas));
		Assert.Equal("PainelSetaDir SomSeta SetaDir", Seta(c.SetaDir));
		Assert.Equal("PainelSetaEsq SomSeta SetaEsq", Seta(c.SetaEsq));
	}

	[Fact]
	public void Cambio_gira_R_N_D_com_intervalo_e_regra_de_velocidade() {
		// A call 0.2 s after a change is ignored. At velo 5 the change is refused, and at 0.2 it
		// goes on: D, then R with the reverse sound, then N.
		Inicia();
		Assert.Equal("2 True MarchaD", Marcha(0));
		Assert.Equal("2 True MarchaD", Marcha(0.2f));
		Cena.drivetrain.velo = 5;
		Assert.Equal("2 True MarchaD", Marcha(0.4f));
		Cena.drivetrain.velo = 0.2f;
		Assert.Equal("0 False MarchaR SomRe", Marcha(0.4f));
		Assert.Equal("1 False MarchaN", Marcha(0.4f));
	}

	[Fact]
	public void Telas_pagamento_de_combustivel_e_mapa() {
		// 5 + 20 gives fuel 25, and 450 − 30 gives $ 420.00. Paying returns to TelaPainel, and
		// MudaMapa toggles Mapa.
		Inicia();
		c.TrocaTela(1);
		Assert.Equal("TelaPosto", Ativos("Tela"));
		Cena.tanque.currentFuel = 5;
		c.quantidadeParaEncher = 20;
		c.totalCombustivel = 30;
		c.PagaCombustivel();
		Assert.Equal((25f, "$ 420.00", "TelaPainel"), (Cena.tanque.currentFuel, c.textDinheiro.text, Ativos("Tela")));
		c.MudaMapa();
		Assert.Equal("", Ativos("Mapa"));
		c.MudaMapa();
		Assert.Equal("Mapa", Ativos("Mapa"));
	}

	[Fact]
	public void Exemplo_chama_metodos_e_ajusta_campos_pelo_nome() {
		// Executa finds the Controles method and the Drivetrain field by name, and converts "5" to
		// a float.
		Inicia();
		Assert.True(Cena.Executa("LigaFarol", null) && Cena.Executa("velo", "5"));
		Assert.False(Cena.Executa("Voar", null));
		Assert.Equal(("BotaoDesligaFarol PainelFarol Farol", 5f), (Ativos("Farol"), Cena.drivetrain.velo));
	}
}
