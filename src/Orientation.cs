/// <summary>
/// Two layout axes, TopBottom and LeftRight; the default value is TopBottom.
/// </summary>
public enum Orientation
{ 
	TopBottom,
	LeftRight,
}
