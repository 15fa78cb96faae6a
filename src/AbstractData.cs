/*
 * Holds a read-only id and description; Json.NET reads and writes the private fields and leaves
 * the public properties out of JSON.
 */
using Newtonsoft.Json;

[System.Serializable]
public class AbstractData
{
	[JsonProperty()]
	private int _id;

	[JsonProperty()]
	private string _description = string.Empty;

	public AbstractData(int id, string description)
	{
    	_id = id;
    	_description = description;
  	}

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
