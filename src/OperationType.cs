/// <summary>
/// The mode of the part scene. Disassembly comes first, so a new start is in disassembly.
/// </summary>
public enum OperationType {
	disassembly,
	installation
}
