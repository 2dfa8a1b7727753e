namespace Zenmera.PopStars
{
	/// <summary>
	/// A node of the saved data. ToJsonObject gives a Dictionary&lt;string, object&gt; of ints, bools,
	/// strings, lists and nested JsonSerializable nodes; FromJsonObject reads the same shape back,
	/// with numbers as int (long when too big, double when fractional) and lists as
	/// List&lt;object&gt;.
	/// </summary>
	public abstract class JsonSerializable
	{
		public abstract object ToJsonObject();

		public abstract void FromJsonObject(object jsonObject);
	}
}
