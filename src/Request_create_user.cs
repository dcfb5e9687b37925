/// <summary>
/// Sent before any auth exists; the reply provides the auth data.
/// </summary>
public class Request_create_user {

	public Request_create_user(){}

	/*Datos del dispositivo del usuario que solicita el request*/
	public Device_data Device { get; set;}
	/*Nick seleccionado por el ususario*/
	public string Nick { get; set;}
}
