/*Habilidades que puede usar un runemal*/
public class Response_ability {

	/// <summary>
	/// Parameterless constructor for JSON deserialization.
	/// </summary>
	public Response_ability(){}
	
	/*Nombre de la habilidad*/
	public string Name { get; set; }

	/*Coste de la habilidad*/
	public Response_request_energy Cost { get; set;}

	/*Valor del ataque o cure*/
	public int Value { get; set; }

	/*Elemento de la habilidad*/
	public Element_enum.element Element { get; set; }

	/*Tipo de habilidad*/
	public Ability.enum_type_ability Type_ability { get; set; }
		
	/*Número de aliados o enemigos afectados por la habilidad*/
	public int Targets { get; set; }

	/*Nombre prefab del efecto principal de la habilidad*/
	public string Name_prefab_basic_ability { get; set; }
	/*Nombre prefab del efecto adicional de la habilidad*/
	public string Name_prefab_top_ability { get; set; }

    /*Añade una habilidad a partir de los datos en el login*/
    public Ability createAbilityLogin()
    {
        // Login variant: builds the ability without the effect prefab names, unlike createAbility.
        return new Ability(Name, new Runes(Cost.Green, Cost.Blue, Cost.Red, Cost.White, Cost.Black), Value, Element, Type_ability, Targets);
    }

    /*Añade una habilidad a un runemal*/
    public Ability createAbility()
    {
		// Cost is split into five rune colours in the order green, blue, red, white, black; Cost
		// must not be null.
		return new Ability(Name, new Runes(Cost.Green, Cost.Blue, Cost.Red, Cost.White, Cost.Black), Value, this.Element, Type_ability, Targets, Name_prefab_basic_ability, Name_prefab_top_ability);
	}
}
