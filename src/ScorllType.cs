/// <summary>
/// The kind of a scroller. Nothing reads a value of it yet.
/// </summary>
public enum ScorllType {
}
