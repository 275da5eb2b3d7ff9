// Replacement for the vehicle physics package: Drivetrain and FuelTank as plain components with the
// fields the scripts use; the example sets velo in place of physics.
using UnityEngine;

public class Drivetrain : MonoBehaviour {
	public int gear;
	public bool automatic;
	public float velo;
}

public class FuelTank : MonoBehaviour {
	public float currentFuel;
}
