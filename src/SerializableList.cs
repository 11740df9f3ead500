/*
 * A plain List<T> under its own type name, with the same two constructors.
 */
using System.Collections.Generic;

public class SerializableList<T> : List<T>
{
	public SerializableList()
	{
	}

	public SerializableList(int capacity) : base(capacity)
	{
	}
}
