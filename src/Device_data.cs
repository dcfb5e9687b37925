/// <summary>
/// Device description sent on create_user and check_version; the member names are the server's
/// JSON names.
/// </summary>
public class Device_data
{
	public string uuid { get; set; }
	public string system { get; set; }
	public string platform { get; set; }
	public string customstore { get; set; }
	public string clientversion { get; set; }
}
