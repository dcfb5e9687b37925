public class Response_check_version {

	public Response_check_version(){}

	/*Version que debe usar el cliente*/
	public string Version { get; set;}

	/*Link a la store para poder actualizar en caso de que haya nueva version*/
	public string Store_link { get; set;}

	/*Version del asset que se tiene que usar*/
	public string AssetVersion { get; set; }

	/*Fecha referencia para controlar que el usuario no ha delgado la fecha y hora del movil*/
	public System.DateTime Time_reference { get; set; }

	/*Path relativo para descargar el asset*/
	public string DataPath { get; set; }
	
	/*Valor minimo de venda de runemales*/
	public int Min_value_sell_runemal;
	
	public void ActualizaDatos()
	{
		// Both versions must parse as integers; the client must update only when the server's
		// version is higher.
		Singleton<Server_api>.Instance.mustUpdateClient = (int.Parse (Singleton<ConfigManager>.Instance.getConfig ("clientversion")) < int.Parse (Version));
		// Any difference in asset version, higher or lower, forces an asset update.
		Singleton<Server_api>.Instance.mustUpdateAssets = !(AssetVersion.Equals (Singleton<Server_api>.Instance.assetVersion));
		Singleton<Server_api>.Instance.storeLink = Store_link;
		Singleton<Server_api>.Instance.dataServerPath = DataPath;
		Singleton<User>.Instance.Date_offset = Time_reference;
		// Offset of the device clock from the server reference in seconds, e.g. a phone 90 s fast
		// gives 90.
		Singleton<User>.Instance.seconds_offset =  System.Convert.ToInt32((System.DateTime.UtcNow - Time_reference.ToUniversalTime()).TotalSeconds);
		Singleton<User>.Instance.Min_value_sell_runemal = Min_value_sell_runemal;
    }

}
