public class Response_create_user {

	public Response_create_user(){}

	/*Auth del usuario para futuras peticiones*/
	public Auth_data Auth_data { get; set;}

	/// <summary>
	/// Auth from this reply is stored for all following requests.
	/// </summary>
	public void ActualizaDatos()
	{
		Singleton<Server_api>.Instance.setAuth(Auth_data);
	}
}
