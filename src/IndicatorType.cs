/// <summary>
/// Indicator type, numbered as the skill config's indicatorType.
/// </summary>
public enum IndicatorType
{
	Click = 1,
	Drag = 2
}
