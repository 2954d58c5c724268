/*
 * Gives each model a ToString of its type name followed by its JSON.
 */
using UnityEngine;
using Newtonsoft.Json;

public class BaseModel
{
	public override string ToString()
	{
		return GetType().Name + " " + JsonConvert.SerializeObject(this, JsonUtil.converters);
	}
}
