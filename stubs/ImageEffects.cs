// Stand-in for Unity's standard image effects: empty behaviours, of which the scripts use only enabled.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class Tonemapping : MonoBehaviour { }

	public class ColorCorrectionCurves : MonoBehaviour { }
}
