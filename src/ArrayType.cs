/// <summary>
/// Names eight element kinds with fixed integer codes from zero to seven.
/// </summary>
public enum ArrayType : int
{
	Float = 0,
	Int32 = 1,
	Bool = 2,
	String = 3,
	Vector2 = 4,
	Vector3 = 5,
	Quaternion = 6,
	Color = 7,
}
