/// <summary>
/// Generic holders of two and of three values: the constructor fills the public fields, which stay
/// writable afterward.
/// </summary>
public class Tuple<T1, T2>
{
	public T1 Value1;
	public T2 Value2;

	public Tuple(T1 value1, T2 value2)
	{
		Value1 = value1;
		Value2 = value2;
	}
}

public class Tuple<T1, T2, T3>
{
	public T1 Value1;
	public T2 Value2;
	public T3 Value3;

	public Tuple(T1 value1, T2 value2, T3 value3)
	{
		Value1 = value1;
		Value2 = value2;
		Value3 = value3;
	}
}
