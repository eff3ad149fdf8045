/// <summary>
/// How the player turns the camera: by touch or by tilting the device. Accelerometer is the
/// tutorial's name for Tilt.
/// </summary>
public enum ControlType
{
	Touch,
	Tilt,
	Accelerometer = Tilt
}
