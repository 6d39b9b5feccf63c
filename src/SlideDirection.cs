/// <summary>
/// The way a UISlideEffect moves its panel in when shown.
/// </summary>
public enum SlideDirection
{
	bottomToTop,
	topToBottom,
	leftToRight
}
