/// <summary>
/// Sent before login, so it carries device data and no auth.
/// </summary>
public class Request_check_version {

	public Request_check_version(){}

	/*Datos del dispositivo del usuario que solicita el request*/
	public Device_data Device { get; set;}
}
