/// <summary>
/// Shop purchase; Product is also used as the analytics event suffix.
/// </summary>
public class Request_buy_product {

	public Request_buy_product(){}
	
	/*Auth de quien hace el request*/
	public Request_auth Auth { get; set;}
	/*Producto que se intenta comprar*/
	public string Product { get; set;}
	/*ID transaccion*/
	public string TransactionID { get; set;}
}
