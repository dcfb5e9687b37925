/// <summary>
/// An object won in a quest: Type_object is a Runemals_object.enum_type_object value.
/// </summary>
public class Runemals_object_end_quest
{
	public int Type_object { get; set; }
	public int Subtype { get; set; }
	public int Quantity { get; set; }
}
