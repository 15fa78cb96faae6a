/*
 * Read-only id and description that Json.NET fills from the "Id" and "Description" keys through
 * the private fields.
 */
using Newtonsoft.Json;

[System.Serializable]
public class DataBind
{
	[JsonProperty("Id")]
	private int _id;

	[JsonProperty("Description")]
	private string _description;

	[JsonIgnore]
	public int Id
	{
		get { return _id; }
	}

	[JsonIgnore]
	public string Description
	{
		get { return _description; }
	}
}
